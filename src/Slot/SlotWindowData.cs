/*
 * Serializable, JSON-backed type with only a parameterless constructor and no fields.
 */
using System;

namespace Slot
{ 
    [Serializable()]
    public class SlotWindowData : JsonBackedClass
    {
        public SlotWindowData() { }
    }
}
