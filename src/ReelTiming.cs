/*
 * Empty serializable type deriving from JsonBackedClass, declaring no members.
 */
using System;
using UnityEngine;

[Serializable()]
public class ReelTiming : JsonBackedClass
{
}
