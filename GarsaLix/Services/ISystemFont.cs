/*
 * Contract for reading the device's system font size as a float.
 */
namespace GarsaLix.Services
{
    public interface ISystemFont
    {
        float GetSystemFontSize();
    }
}
