/*
 * Supplies a public parameterless constructor for the application settings class.
 */
namespace WFServiceManager.Properties {
    
    
    internal sealed partial class Settings {
        
        public Settings() {
        }
    }
}
