namespace QuariRen.Notifications
{
    public interface IAppTranslations
    {
        string GetTranslation(string term);
    }

    /// <summary>
    /// The app's translations, served by I2 Localization's terms.
    /// </summary>
    public class LocalizationManager : IAppTranslations
    {
        public static readonly IAppTranslations Instance = new LocalizationManager();

        public string GetTranslation(string term)
        {
            return I2.Loc.LocalizationManager.GetTranslation(term);
        }
    }
}
