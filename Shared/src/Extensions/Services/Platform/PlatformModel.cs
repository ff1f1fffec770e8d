/*
 * Declares an empty internal class that is visible only within its own assembly.
 */
namespace Extensions.Services.Platform {
    internal class PlatformModel {
        
    }
}
