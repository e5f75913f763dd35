// Stands in for MagicGradients: App creates a RadialGradient and a DefaultAnimationExtension only
// to keep the package in the app, and draws and runs neither.
namespace MagicGradients
{
    public class RadialGradient
    {
    }

    public class DefaultAnimationExtension
    {
    }
}
