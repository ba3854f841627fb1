namespace Xsa.InstConfiguration
{
    /// <summary>
    /// The registry keys that hold the instrument's configuration values, each one a subkey of
    /// HKEY_LOCAL_MACHINE\SOFTWARE\Xsa named as the member.
    /// </summary>
    public enum RegistryKeys
    {
        /// <summary>
        /// Each member name is used as the registry subkey name, so renaming a member changes which
        /// subkey is read.
        /// </summary>
        Plugin,
        Display,
        GdiBaseline,
        AmplEnableDoggedPresenter
    }
}
