/// <summary>
/// Holds one contact as given; the constructor stores both strings unchecked, so either value may
/// be null or empty.
/// </summary>
public class HSPAddressBookPersonalInfo {
	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="name"> The name string</param>
	/// <param name="phoneNo"> The phone number string</param>
	public HSPAddressBookPersonalInfo(string name, string phoneNo) {
		_name = name;
		_phoneNo = phoneNo;
	}

	/// <summary>
	/// Get the name string of the contact.
	/// </summary>
	/// <returns>The name string.</returns>
	public string GetName() {
		return _name;
    }

	/// <summary>
	/// Get the phone number 
	/// </summary>
	/// <returns>The phone number</returns>
	public string GetPhoneNo()	{
		return _phoneNo;
	}

	private string _name;
	private string _phoneNo;
}
