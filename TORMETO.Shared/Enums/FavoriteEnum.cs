namespace TORMETO.Shared.Enums
{
    /// <summary>
    /// Stored by TORMETO.Model.Database as an integer.
    /// </summary>
    public enum FavoriteEnum
    {
        None = 0,
        Favorite = 1,
    }
}
