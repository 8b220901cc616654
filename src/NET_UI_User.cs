/*
 * A serializable UI user type that declares no fields.
 */
using System;

[Serializable]
public class NET_UI_User
{
}
