/*
 * Shows the start page by publishing a screen request on the event aggregator instead of building
 * the screen itself; the handler of ShowScreenEvent creates it from the start-page factory key.
 */
using Microsoft.Practices.Composite.Events;
using Unity;
using BelneLia.TorroRex.UI.Infrastructure;

using BelneLia.Visualisation.CommonShell;

namespace BelneLia.TorroRex.Shell
{
    class AFAMStartPage : IAfamStartPage
    {
        IUnityContainer _container;
        IEventAggregator _eventAggregator;

        public AFAMStartPage(IUnityContainer container, IEventAggregator eventAggregator)
        {
            _container = container;
            _eventAggregator = eventAggregator;
        }

        public void ShowStartPage()
        {
            // With no aggregator the call does nothing. The request targets the document area,
            // reuses screens from the same factory and asks for a new tab.
            if (_eventAggregator != null)
                _eventAggregator.GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs()
                                                                     {
                                                                         ScreenFactoryKey = AFAMScreenFactoryKeys.StartPageScreenFactory,
                                                                         InitialLocation = ScreenLocation.DocumentContent,
                                                                         ReuseExisting = ShowScreenReuseOptions.ReuseSameScreenFactory,
                                                                         CreateNewTab = true
                                                                     });
        }
         
    }
}
