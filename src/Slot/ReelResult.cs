/*
 * Holds the symbols of one reel's visible window after a spin, with the window's top row offset so
 * they can be read by absolute row or by zero-based index, plus a map of unified symbols keyed by
 * id.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Slot
{
    public class ReelResult
    {
        public readonly int ReelId;

        private Symbol[] _symbols;

        Dictionary<string, Symbol> _unifiedSymbols;

        private int _topOffset;

        public ReelResult(int reelId, int topOffset, Symbol[] symbols)
        {
            ReelId = reelId;
            _topOffset = topOffset;
            _symbols = symbols;
            _unifiedSymbols = new Dictionary<string, Symbol>();
        }

        public int Length
        {
            get { return _symbols == null ? 0 : _symbols.Length; }
        }

        public Symbol SymbolAtPosition(int position)
        {
            // Converts a row to an array index; with a top offset of 1, row 1 is element 0 and row
            // 0 returns null.
            int index = position - _topOffset;
            if (index < 0 || index >= _symbols.Length)
                return null;
            return _symbols[index];
        }

        public Symbol this[int i]
        {
            get
            {
                // Out-of-range indices and a null array give null instead of throwing.
                if (i < 0 || _symbols == null || i >= _symbols.Length)
                {
                    return null;
                }
                else
                {
                    return _symbols[i];
                }
            }
        }

        public void AddUnifiedSymbol(string id, Symbol sym)
        {
            // The first symbol registered under an id is kept; later ones are ignored.
            if (!_unifiedSymbols.ContainsKey(id))
                _unifiedSymbols.Add(id, sym);
        }

        public Symbol UnifiedSymbol(string id)
        {
            if (_unifiedSymbols.ContainsKey(id))
                return _unifiedSymbols[id];
            return null;
        }

        /// <summary>
        /// Unlinks each symbol's unified symbol, except those whose unified symbol type is in
        /// symbolNamesNotToClear; with clearList false the id map is kept.
        /// </summary>
        public void ClearUnifiedSymbols(List<string> symbolNamesNotToClear = null, bool clearList = true)
        {
            for (int i = 0; i < _symbols.Length; i++)
            {
                if (symbolNamesNotToClear != null)
                {
                    if (_symbols[i].UnifiedSymbol != null && !symbolNamesNotToClear.Contains(_symbols[i].UnifiedSymbol.SymbolType))
                        _symbols[i].UnifiedSymbol = null;
                }
                else if (_symbols[i].UnifiedSymbol != null)
                    _symbols[i].UnifiedSymbol = null;
            }
            if (clearList)
                _unifiedSymbols.Clear();
        }
    }
}
