namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Stored by 002 as an integer.
    /// </summary>
    public enum FavoriteEnum
    {
        None = 0,
        Favorite = 1,
    }
}
