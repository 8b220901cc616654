/*
 * Serializable, JSON-backed reel mask settings: position and scale on three axes, each a float
 * field read under a JsonName key equal to its field name.
 */
using System;
using UnityEngine;

namespace Slot
{
    [Serializable()]
    public class ReelMask : JsonBackedClass
    {

        [JsonName("posX")]
        public float posX;
        [JsonName("posY")]
        public float posY;
        [JsonName("posZ")]
        public float posZ;
        [JsonName("scaleX")]
        public float scaleX;
        [JsonName("scaleY")]
        public float scaleY;
        [JsonName("scaleZ")]
        public float scaleZ;

    }
}
