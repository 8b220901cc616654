/*
 * Nested, serializable configuration for one slot machine, rooted at NET_SlotInfo_Slot, which
 * reaches the client as the slot member of NET_GetSlotInfo_S2C. Each class groups one concern:
 * common animation timings, asset bundle names, symbol animations and sounds, and background
 * effects. Key-value tables appear as lists of NET_SlotInfo_Dictionary_* entries because
 * JsonUtility cannot serialize Dictionary types. Most members are created inline, so a directly
 * constructed tree has its nested objects and lists in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NET_SlotInfo_Slot {
    /// <summary>
    /// Unlike the members below it, this field and the last three have no initializer, so a
    /// directly constructed slot leaves them null.
    /// </summary>
    public List<NET_COMMON_Jackpot> jackpot;
    public NET_SlotInfo_Common       common         = new NET_SlotInfo_Common();
    public NET_SlotInfo_Bundles      bundles        = new NET_SlotInfo_Bundles();
    public NET_SlotInfo_Animation    animation      = new NET_SlotInfo_Animation();
    public NET_SlotInfo_Window       window         = new NET_SlotInfo_Window();
    public NET_SlotInfo_Game         game           = new NET_SlotInfo_Game();
    public NET_SlotInfo_Symbols      symbols        = new NET_SlotInfo_Symbols();
    public NET_SlotInfo_Paylines     paylines       = new NET_SlotInfo_Paylines();
    public NET_SlotInfo_Pays         pays           = new NET_SlotInfo_Pays();
    public NET_SlotInfo_Sound        sound          = new NET_SlotInfo_Sound();
    public NET_SlotInfo_Gaffe        gaffe          = new NET_SlotInfo_Gaffe();
    public NET_SlotInfo_SymbolCollection symbolCollection;
    public List<NET_SlotInfo_HitJackpot> hitJackpots;
    public NET_SlotInfo_Ranking ranking;
}

[Serializable]
public class NET_SlotInfo_Common {
    /// <summary>
    /// Holds only the nested animation settings. It is created inline, so the path
    /// slot.common.animation exists on a constructed instance.
    /// </summary>
    public NET_SlotInfo_CommonAnimation animation = new NET_SlotInfo_CommonAnimation();
}

[Serializable]
public class NET_SlotInfo_CommonAnimation {
    public NET_SlotInfo_AnimationParticles  particles = new NET_SlotInfo_AnimationParticles();
    public NET_SlotInfo_AnimationPaylines   paylines = new NET_SlotInfo_AnimationPaylines();
}

[Serializable]
public class NET_SlotInfo_AnimationParticles {
    /// <summary>
    /// One float list per spin mode (standard, accelerated, free spin, autoplay, anticipation and
    /// accelerated anticipation), each starting empty.
    /// </summary>
    public List<float> standard = new List<float>();
    public List<float> accelerated = new List<float>();

    public List<float> freespin = new List<float>();
    public List<float> autoplay = new List<float>();
    public List<float> anticipation = new List<float>();
    public List<float> anticipationAccelerated = new List<float>();
}

[Serializable]
public class NET_SlotInfo_AnimationPaylines {
    /// <summary>
    /// Plain floats rather than lists, so each mode gets a single value. A field missing from the
    /// JSON keeps the default 0.
    /// </summary>
    public float    delaybetweenreelsparticles;
    public float    freespin;
    public float    accelerated;
    public float    standard;
    public float    preevaldelaybetweenreels;
    public float    preevaldelay;
}

[Serializable]
public class NET_SlotInfo_Bundles {
    /// <summary>
    /// Lists of names. Each starts empty, so iterating them is possible before any JSON has been
    /// applied.
    /// </summary>
    public List<string> visuals = new List<string>();
    public List<string> bonuses = new List<string>();
}

[Serializable]
public class NET_SlotInfo_Animation {
    public NET_SlotInfo_AnimationSymbols    symbols = new NET_SlotInfo_AnimationSymbols();
    public NET_SlotInfo_AnimationEffects    effects = new NET_SlotInfo_AnimationEffects();
}

[Serializable]
public class NET_SlotInfo_AnimationSymbols {
    /// <summary>
    /// Three separate lists of names, one each for eval, hits and preeval.
    /// </summary>
    public List<string> eval = new List<string>();
    public List<string> hits = new List<string>();
    public List<string> preeval = new List<string>();
    public NET_SlotInfo_AnimationSymbols_SkipAnims      skipAnims = new NET_SlotInfo_AnimationSymbols_SkipAnims();
    public NET_SlotInfo_AnimationSymbols_Sounds         sounds = new NET_SlotInfo_AnimationSymbols_Sounds();
    public NET_SlotInfo_AnimationSymbols_SymbolChanges  symbolchanges = new NET_SlotInfo_AnimationSymbols_SymbolChanges();
    /// <summary>
    /// Starts empty. Each entry pairs originSymbol with symbol and adds an offset and an even flag.
    /// </summary>
    public List<NET_SlotInfo_AnimationSymbols_UnifiedSymbols> unifiedSymbols = new List<NET_SlotInfo_AnimationSymbols_UnifiedSymbols>();
}

[Serializable]
// dictionary(KeyValuePair) 형태의 구조
public class NET_SlotInfo_AnimationSymbols_SkipAnims {
    public int              winSkipCap;
    /// <summary>
    /// Read as a key-to-float table. Order comes from the JSON, and the list itself does nothing to
    /// stop two entries sharing a key.
    /// </summary>
    public List<NET_SlotInfo_Dictionary_Float> overrides = new List<NET_SlotInfo_Dictionary_Float>();
}

[Serializable]
public class NET_SlotInfo_AnimationSymbols_Sounds {
    /// <summary>
    /// Key-to-string tables in the same list-of-pairs form as overrides above, kept apart for the
    /// preEval and eval phases.
    /// </summary>
    public List<NET_SlotInfo_Dictionary_String>     preEval = new List<NET_SlotInfo_Dictionary_String>();
    public List<NET_SlotInfo_Dictionary_String>     eval = new List<NET_SlotInfo_Dictionary_String>();
}

[Serializable]
public class NET_SlotInfo_AnimationSymbols_SymbolChanges {
    /// <summary>
    /// Same shape as the sound tables: separate preEval and eval key-to-string lists.
    /// </summary>
    public List<NET_SlotInfo_Dictionary_String>     preEval = new List<NET_SlotInfo_Dictionary_String>();
    public List<NET_SlotInfo_Dictionary_String>     eval = new List<NET_SlotInfo_Dictionary_String>();
}

[Serializable]
public class NET_SlotInfo_AnimationSymbols_UnifiedSymbols {
    public string   originSymbol;
    public string   symbol;
    public float    offset;
    public bool     even;
}

[Serializable]
public class NET_SlotInfo_AnimationEffects {
    public NET_SlotInfo_AnimationEffects_Background background = new NET_SlotInfo_AnimationEffects_Background();
}

[Serializable]
public class NET_SlotInfo_AnimationEffects_Background {
    /// <summary>
    /// Plain ints. A value absent from the JSON keeps the default 0.
    /// </summary>
    public int from;
    public int to;
}
