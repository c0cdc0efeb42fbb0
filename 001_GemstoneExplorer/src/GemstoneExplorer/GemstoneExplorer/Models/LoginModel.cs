namespace GemstoneExplorer.Models
{
    public enum AuthPlatform
    {
        Gmail = 1,
        Facebook = 2,
        Email = 3
    }
}
