/// <summary>
/// Holds a user's ID, name and profile image URL, with a readable ToString.
/// </summary>
public class UserData
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string ProfileImageUrl { get; set; }

    public override string ToString()
    {
        return string.Format("ID:{0} Name:{1} URL:{2}", Id, Name, ProfileImageUrl);
    }
}
