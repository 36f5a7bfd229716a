// Stand-in for Prism.DryIoc.Forms' PrismApplication: the application base class of the app; the
// container is the one of PrismApplicationBase (see Prism.Forms).
namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer = null)
            : base(initializer)
        {
        }
    }
}
