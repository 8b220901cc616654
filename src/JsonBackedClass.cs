/*
 * Fills and reads an object's members by reflection from a JSON dictionary, using the name given
 * in each member's JsonNameAttribute. SetValues walks the attributed properties and then the
 * fields, and hands every present, non-null value to Assign. Assign converts the value through
 * GetAssignable to the member's type before setting it. GetAssignable recurses into nested
 * dictionaries, lists and arrays, so a tree decoded by MiniJSON becomes nested JsonBackedClass
 * objects and typed collections. Serialize goes the other way: it gathers the attributed member
 * values into a dictionary and writes it with MiniJSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using UnityEngine;
using MiniJSON;

/// <summary>
/// This is a class wrapper to save typing for every member on class that needs to be
/// initialized from a json payload.
/// 
/// To use it make sure the members have the attribute JsonName that has their json name.
/// Then call either the constructor with the dictionary passed in, or later call SetValues.
/// </summary>
public class JsonBackedClass
{
    public JsonBackedClass() { }

	/// <summary>
	/// Passes init as true, so readonly fields are written here; the public SetValues passes false
	/// and leaves them alone.
	/// </summary>
	public JsonBackedClass( Dictionary<string,object> dict )
	{
		SetValues( dict, true);
	}

    /// <summary>
    /// Covers both public and non-public instance members, so static members are never read or
    /// written; reflection on the runtime type still omits private members declared in a base
    /// class.
    /// </summary>
    private static BindingFlags MEMBER_FLAGS = BindingFlags.Default | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ; // make sure we only get instance members!
    /// <summary>
    /// Used for DateTime members: surrounding whitespace is allowed, a time-only string gets the
    /// default date instead of today's, and a "Z" or an offset in the text sets the resulting Kind.
    /// </summary>
    private static DateTimeStyles DATE_TIME_STYLE = DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.RoundtripKind;

    /// <summary>
    /// Virtual, so a subclass can extend updating; because init is false, readonly fields are never
    /// touched on this path.
    /// </summary>
    public virtual void SetValues( Dictionary< string, object > dict )
    {
        SetValues(dict, false);
    }

    /// <summary>
    /// Properties are gathered before fields, and the first member to claim a JSON name keeps it,
    /// so a property wins over a field of the same name; values go to MiniJSON unconverted, nulls
    /// included.
    /// </summary>
    public string Serialize()
    {
        Type type = this.GetType();

        Dictionary<string, object> dict = new Dictionary<string, object>();
        foreach( PropertyInfo info in type.GetProperties(MEMBER_FLAGS))
        {
            JsonNameAttribute attrib = (JsonNameAttribute)Attribute.GetCustomAttribute(info, typeof(JsonNameAttribute)); // should find inherited members too
            if ( attrib == null)
            {
                continue;
            }
            string name = attrib.name;
            if ( info.CanRead && !dict.ContainsKey(name) )
            {
                dict.Add(name, info.GetValue(this, null));
            }
        }

        foreach (FieldInfo info in type.GetFields(MEMBER_FLAGS))
        {
            JsonNameAttribute attrib = (JsonNameAttribute)Attribute.GetCustomAttribute(info, typeof(JsonNameAttribute)); // should find inherited members too
            if (attrib == null)
            {
                continue;
            }
            string name = attrib.name;
            if (!dict.ContainsKey(name))
            {
                dict.Add(name, info.GetValue(this));
            }
        }

        return Json.Serialize(dict);
    }

    /// <summary>
    /// A member whose key is absent or null keeps its current value, so a partial payload updates
    /// only the keys it holds.
    /// </summary>
    protected void SetValues( Dictionary< string, object > dict, bool init )
    {
        if ( dict == null )
        {
            Debug.LogWarning ("Trying to use null dictionary in JsonBackedClass SetValues!");
            return;
        }
        Type type = this.GetType();
        
        foreach( PropertyInfo info in type.GetProperties(MEMBER_FLAGS))
        {
            JsonNameAttribute attrib = (JsonNameAttribute)Attribute.GetCustomAttribute(info, typeof(JsonNameAttribute)); // should find inherited members too
            if ( attrib == null)
            {
                continue;
            }
            string name = attrib.name;
            // CanWrite is true for any setter, private ones included, so properties with a
            // non-public setter are filled as well.
            if ( info.CanWrite && dict.ContainsKey(name) && dict[name] != null )
            {
                Assign( info, dict[name]);
            }
        }

        foreach (FieldInfo info in type.GetFields(MEMBER_FLAGS))
        {
            JsonNameAttribute attrib = (JsonNameAttribute)Attribute.GetCustomAttribute(info, typeof(JsonNameAttribute)); // should find inherited members too
            if (attrib == null)
            {
                continue;
            }
            string name = attrib.name;
            if (!info.IsInitOnly || init) // read-only members are only set during construction
			{
                if (dict.ContainsKey(name) && dict[name] != null)
                {
                    Assign(info, dict[name]);
                }
            }
        }
    }

    /// <summary>
    /// Callers pass only non-null values, which value.GetType() depends on; a failed conversion
    /// leaves the property unchanged.
    /// </summary>
    protected void Assign( PropertyInfo info, object value)
    {
        Type fromType = value.GetType();
        Type toType = info.PropertyType;
        bool success = false;
        value = GetAssignable(fromType, toType, value, info.Name, out success);
        if (success)
        {
            info.SetValue( this, value, null);
        }
    }

    /// <summary>
    /// Field counterpart of the property overload; reflection can set readonly fields, which is how
    /// init mode writes them.
    /// </summary>
    protected void Assign( FieldInfo info, object value)
    {
        Type fromType = value.GetType();
        Type toType = info.FieldType;
        bool success = false;
        value = GetAssignable(fromType, toType, value, info.Name, out success);
        if (success)
        {
            info.SetValue( this, value);
        }
    }

    /// <summary>
    /// Tries the cases in order: direct assignment, then a dictionary source into a JsonBackedClass
    /// or dictionary target, then enumerable into enumerable, then string and other primitive
    /// conversions. A failed case logs the warning at the end and returns null with success false,
    /// so the member keeps its value; name is carried into nested calls for their own warnings.
    /// </summary>
    protected object GetAssignable(Type fromType, Type toType, object value, string name, out bool success)
    {
        success = false;

        // A List<object> bound for an object or IList member passes straight through here, as the
        // same instance.
        if ( toType.IsAssignableFrom(fromType) )
        {
            // same type, simple
            success = true;
            return value;
        }

        // A dictionary whose target is neither a JsonBackedClass nor an IDictionary skips the
        // enumerable branch and ends in the warning.
        if ( value is IDictionary )
        {
            if ( typeof( JsonBackedClass ).IsAssignableFrom( toType ) )
            {
                // Constructors are not inherited, so this finds one only where the target class
                // declares its own constructor for the decoded dictionary type.
                ConstructorInfo cInfo = toType.GetConstructor ( new Type[] { fromType } ); // check for constructor with matching arg
                if (cInfo != null)
                {
                    object o = cInfo.Invoke( new object[] { value });
                    success = true;
                    return o;
                }

                // Without such a constructor, a parameterless one is used and the dictionary is
                // applied through the public SetValues, so readonly fields of the nested object
                // stay unset; with neither constructor, control falls to the warning.
                cInfo = toType.GetConstructor ( Type.EmptyTypes ); // check for default constructor
                if ( cInfo != null )
                {
                    JsonBackedClass cValue = cInfo.Invoke(null) as JsonBackedClass;
                    // For a MiniJSON Dictionary<string,object> this returns the same object; any
                    // other dictionary type is copied into a new one through the IDictionary
                    // branch.
                    Dictionary<string,object> dict = GetAssignable (fromType, typeof(Dictionary<string,object>), value, name, out success) as Dictionary<string,object>;
                    cValue.SetValues( dict );
                    success = true;
                    return cValue;
                }
            }
            else if ( typeof( IDictionary ).IsAssignableFrom( toType ) )
            {
                ConstructorInfo cInfo = toType.GetConstructor ( Type.EmptyTypes ); // check for default constructor
                IDictionary iDict = cInfo.Invoke(null) as IDictionary;
                // Key and value types come from the target's two generic arguments; for
                // Dictionary<string,int>, each key is converted to string and each value to int.
                Type[] genericTypes = toType.GetGenericArguments();
                Type keyType = genericTypes[0];
                Type valType = genericTypes[1];


                IDictionary vals = value as IDictionary;
                foreach( object key in vals.Keys )
                {
                    object val = vals[key];
                    bool tmpSuccess = false;
                    // An entry is added only when both its key and its value convert; a failed
                    // entry is left out, and the dictionary is still reported as a success.
                    object keyToAdd = GetAssignable(key.GetType(), keyType, key, string.Format("{0}_key:{1}", name, key.ToString()), out tmpSuccess);
                    object valToAdd = null;
                    if ( tmpSuccess )
                    {
                        // A null value has no type, so it ends in Convert.ChangeType: a reference
                        // target gets null, while a value-type target fails and drops the entry.
                        valToAdd = GetAssignable(val == null ? null : val.GetType(), valType, val, string.Format("{0}_key:{1}", name, key.ToString()), out tmpSuccess);
                    }
                    if ( tmpSuccess )
                    {
                        iDict.Add(keyToAdd, valToAdd )  ;
                    }
                }
                success = true;
                return iDict;
            }

        }
        else if ( typeof( IEnumerable ).IsAssignableFrom( toType ) && typeof( IEnumerable ).IsAssignableFrom(fromType) )
        {
            // list, array, etc
            if ( toType.IsArray)
            {
                // Arrays are sized and filled by GetArray, which reports failures per element; the
                // array itself always counts as a success.
                success = true;
                return GetArray(toType.GetElementType(), value as IEnumerable, name);
            }
            // Other collections need a public parameterless constructor and a method named Add;
            // the Add parameter type is what each item is converted to, e.g. int for List<int>.
            ConstructorInfo cInfo  = toType.GetConstructor ( Type.EmptyTypes );
            MethodInfo mInfo = toType.GetMethod("Add");
            ParameterInfo[] pInfo = (mInfo == null) ? null : mInfo.GetParameters();
            Type addType = (pInfo != null && pInfo.Length == 1) ? mInfo.GetParameters()[0].ParameterType : null;
            // Without either of these, null is returned with success false and no warning, so the
            // member keeps its old value.
            if ( mInfo == null || cInfo == null)
            {
                return null;
            }

            object list = null;

            try
            {
                list = cInfo.Invoke(null);
            }
            catch( Exception )
            {
                Debug.LogWarning( string.Format("mismatched type for member {0}: {1}", name, value.ToString()) );
                return null;
            }

            Type curType = null; 
            int curIdx = 0;
            bool tmpSuccess = false;
            foreach( object o in (value as IEnumerable) )
            {
                // Each item is converted from its own type; a null item has none.
                curType = o == null ? null : o.GetType();
                object toAdd = GetAssignable( curType, addType, o, name, out tmpSuccess );
                try
                {
                    mInfo.Invoke(list, new object[] {toAdd});
                }
                catch (Exception)
                {
                    tmpSuccess = false;
                }
                // A failure is logged with its index and the loop goes on, so one bad item doesn't
                // stop the rest; the list is still returned as a success.
                if ( !tmpSuccess )
                {
                    Debug.LogWarning( string.Format("mismatched type for member {0} at {1}: {2}", name, curIdx, o) );
                }
                curIdx++;
            }
            success = true;
            return list;
        }
        else
        {
            // primitive values and all, only for ones UnityEngine doesn't handle this kindly..
            if ( value is string )
            {
                // check commonly used structs
                if ( toType == typeof(DateTime) )
                {
                    DateTime casted;
                    // A string that does not parse falls through to the warning; the other struct
                    // cases below fail the same way.
                    if ( DateTime.TryParse((string) value, DateTimeFormatInfo.InvariantInfo, DATE_TIME_STYLE, out casted ))
                    {
                        success = true;
                        return casted;
                    }
                }
                else if ( toType == typeof( Guid ))
                {
                    try
                    {
                        Guid casted = new Guid( (string) value );
                        success = true;
                        return casted;
                    }
                    catch
                    {

                    }
                }
                else if ( toType == typeof(char))
                {
                    // "A" becomes 'A'; an empty or longer string fails.
                    if ( ((string)value).Length == 1 )
                    {
                        success = true;
                        return ((string)value)[0];
                    }
                }
                else if ( toType == typeof(Uri))
                {
                    Uri casted;
                    // RelativeOrAbsolute accepts a bare path as a relative Uri as well as a full
                    // address.
                    if ( Uri.TryCreate( (string) value, UriKind.RelativeOrAbsolute, out casted))
                    {
                        success = true;
                        return casted;
                    }
                }
                else if ( toType == typeof(System.Version))
                {
                    try
                    {
                        Version casted = new Version((string) value);
                        success = true;
                        return casted;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        object casted = null;
                        // A target with a string constructor is built from the text as it is, and
                        // an exception from that constructor is caught too; otherwise "12" into an
                        // int gives 12, while "x" throws and ends in the warning.
                        ConstructorInfo cInfo = toType.GetConstructor( new Type[] {typeof(string)});
                        if ( cInfo !=  null)
                        {
                            casted = cInfo.Invoke( new object[] {value});
                        }
                        else
                        {
                            // Read with the invariant culture, as JSON writes numbers, whatever the
                            // device's locale.
                            casted = Convert.ChangeType( value, toType, CultureInfo.InvariantCulture );
                        }
                        success = true;
                        return casted;
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                try
                {
                    // MiniJSON numbers arrive as long or double: a long 5 becomes int 5, a long
                    // 3000000000 overflows int and fails, and a double 2.5 into an int rounds to
                    // even, giving 2.
                    object casted = Convert.ChangeType( value, toType, CultureInfo.InvariantCulture );
                    success = true;
                    return casted;
                }
                catch
                {
                }
            }
        }

        // Reached by every failed case; callers ignore the returned null because success is false.
        Debug.LogWarning( string.Format("mismatched type for member: {0} - type:{1}, value:{2}", name, fromType, value) );
        return null;
    }

    /// <summary>
    /// Walks the sequence twice, once to count and once to fill. A failed element stays at the
    /// element type's default, e.g. ["1","x","3"] into int[] gives {1, 0, 3}, with warnings logged
    /// for index 1.
    /// </summary>
    private Array GetArray(Type elementType, IEnumerable values, string name)
    {
        int size = 0;
        IEnumerator size_en = values.GetEnumerator();
		while (size_en.MoveNext()) {
			size++;
		}
        
        Type curType = null;

        Array array = Array.CreateInstance(elementType, size);

        int idx = 0;
        bool success = false;
        foreach (object o in values)
        {
            curType = o == null ? null : o.GetType();
            object toAdd = GetAssignable(curType, elementType, o, name, out success);
            if (success)
            {
                array.SetValue(toAdd, idx);
            }
            else
            {
                Debug.LogWarning(string.Format("mismatched type for member {0} at {1}: {2}", name, idx, o));
            }
            idx++;
        }
        return array;
    }

}

/// <summary>
/// AttributeTargets.All allows it anywhere, but only the properties and fields of a JsonBackedClass
/// are read; since multiple use is not allowed, each member carries at most one.
/// </summary>
[AttributeUsage(AttributeTargets.All)]
public class JsonNameAttribute : Attribute
{
    /// <summary>
    /// The single key used both ways: SetValues looks it up and Serialize writes under it.
    /// </summary>
    public readonly string name;
    public JsonNameAttribute( string jsonName )
    {
        name = jsonName;
    }
}
