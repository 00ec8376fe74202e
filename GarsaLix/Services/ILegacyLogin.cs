/*
 * Contract for reading, deleting and detecting credentials saved by legacy login.
 */
namespace GarsaLix.Services
{
    public interface ILegacyLogin
    {
        public LegacyInfo GetLegacyLogin();
        public void DeleteSavedCredentials();
        public bool UsesOldCredentials();
    }
}
