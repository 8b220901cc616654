/*
 * Callback that receives settings JSON as a dictionary of objects with string keys.
 */
using System.Collections.Generic;

public delegate void SettingsRequestDelegate(Dictionary<string, object> jsonData);
