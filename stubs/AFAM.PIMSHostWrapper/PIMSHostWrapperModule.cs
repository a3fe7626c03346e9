// Stand-in for the host wrapper add-on (AFAM.PIMSHostWrapper.dll). The host planning program and
// its template editor are not rebuilt: the integrator plug-in only holds its connection settings,
// and the template editor's entrance shows the host's exchange file in the shell's browser screen.
using System;
using System.Windows.Input;
using BelneLia.TorroRex.Infrastructure;
using BelneLia.TorroRex.UI.Infrastructure;
using BelneLia.Visualisation.CommonShell;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Modularity;
using Unity;

namespace AFAM.PIMSHostWrapper
{
    public class PIMSHostWrapperModule : IModule
    {
        private readonly IUnityContainer container;

        public PIMSHostWrapperModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            this.container.RegisterInstance<ICommand>("InitializeAfamIntegrator", new AFAMCommand<string>(this.AddIntegrator, null, null, null));
            this.container.RegisterType<IAfamReCutEntrance, AFAMReCutEntrance>();
            this.container.RegisterType<IAfamViewModel, AFAMReCutViewModel>("AFAMReCutViewModel");
        }

        private void AddIntegrator(string serviceAddress)
        {
            this.container.Resolve<IAfamPlugInManager>().AddPlugIn(new AFAMPimsIntegrator(serviceAddress, this.container.Resolve<IAfamCaseManager>()));
        }
    }

    /// <summary>
    /// The plug-in that connects the shell to the host's service.
    /// </summary>
    public class AFAMPimsIntegrator : IAfamPlugIn
    {
        private readonly IAfamCaseManager caseManager;

        public AFAMPimsIntegrator(string serviceAddress, IAfamCaseManager caseManager)
        {
            this.ServiceAddress = serviceAddress;
            this.caseManager = caseManager;
        }

        public string Name
        {
            get { return "AFAMPimsIntegrator"; }
        }

        public string ServiceAddress { get; private set; }

        /// <summary>
        /// The licence cookie the host launched the shell with, as the case manager holds it.
        /// </summary>
        public string LicenseCookie
        {
            get { return this.caseManager.LicenseCookie; }
        }

        public bool Error { get; set; }

        public void Exit()
        {
            AFAMLogHelper.AddLog("AFAMPimsIntegrator disconnected from " + this.ServiceAddress);
        }
    }

    public class AFAMReCutEntrance : IAfamReCutEntrance
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IAfamOptions options;

        public AFAMReCutEntrance(IEventAggregator eventAggregator, IAfamOptions options)
        {
            this.eventAggregator = eventAggregator;
            this.options = options;
        }

        public void ShowPIMSTemplateEditorControl(bool createNewTab, IAfamViewModel viewModel)
        {
            this.eventAggregator.GetEvent<ShowScreenEvent>().Publish(new ShowScreenEventArgs
            {
                ScreenFactoryKey = AFAMScreenFactoryKeys.BrowserScreenFactory,
                ScreenSubject = new AFAMBrowserScreenSubject { Uri = new Uri(this.options.ASSAYXToAfamXml) },
                CreateNewTab = createNewTab
            });
        }
    }

    public class AFAMReCutViewModel : IAfamViewModel
    {
    }
}
