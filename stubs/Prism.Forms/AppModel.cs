// Stand-in for Prism.AppModel: the application and page lifecycle interfaces, in the shapes the
// app's page models implement (the app's base page reports PageAppearing/PageDisappearing).
namespace Prism.AppModel
{
    public interface IApplicationLifecycleAware
    {
        void OnResume();

        void OnSleep();
    }

    public interface IPageLifecycleAware
    {
        void PageAppearing(string pageName);

        void PageDisappearing();
    }
}
