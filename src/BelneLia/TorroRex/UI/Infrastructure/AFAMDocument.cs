using System.ComponentModel;
using System.Windows.Input;
using BelneLia.TorroRex.Infrastructure;
using BelneLia.TorroRex.Localization;
using BelneLia.TorroRex.Utility;
using Microsoft.Win32;
using Unity;

namespace BelneLia.TorroRex.UI.Infrastructure
{
    public interface IAfamDocument : INotifyPropertyChanged
    {
        IAfamApplication Application { get; set; }

        string FileName { get; }

        ICommand SaveCommand { get; }

        IAfamCase OpenDocument(string fileName);

        bool NewDocument();

        void CreateNewCase(string name);

        void SaveDocument();

        void ClearDocument();

        bool IsEmpty();

        IAfamCase GetCurrentCase();

        void RunCommand(string name, object parameter);

        void InitializeGlobalUnitSet();

        void NavigateToCurrentBranchNode(string branch);
    }

    /// <summary>
    /// The shell's document: the current case, if any, and the file it is saved to.
    /// </summary>
    public class AFAMDocument : IAfamDocument
    {
        private readonly IUnityContainer container;
        private readonly IAfamCaseManager caseManager;
        private readonly IAfamOptions options;
        private IAfamCase currentCase;
        private string globalUnitSet;
        private ICommand saveCommand;

        public AFAMDocument(IUnityContainer container, IAfamCaseManager caseManager, IAfamOptions options)
        {
            this.container = container;
            this.caseManager = caseManager;
            this.options = options;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IAfamApplication Application { get; set; }

        public string FileName { get; private set; }

        /// <summary>
        /// Saves to its parameter when that is a file name; see SaveDocument otherwise.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (this.saveCommand == null)
                {
                    this.saveCommand = new AFAMCommand<object>(this.Save, parameter => !this.IsEmpty(), null, null);
                }
                return this.saveCommand;
            }
        }

        /// <summary>
        /// Returns the opened case, or null when the file holds none.
        /// </summary>
        public IAfamCase OpenDocument(string fileName)
        {
            var openedCase = this.caseManager.OpenCase(fileName);
            if (openedCase != null)
            {
                this.SetCurrentCase(openedCase, fileName);
            }
            return openedCase;
        }

        /// <summary>
        /// Starts a case named by the NewFile text, with no file yet.
        /// </summary>
        public bool NewDocument()
        {
            this.SetCurrentCase(this.CreateCase(AFAMShellResource.NewFile), string.Empty);
            return !this.IsEmpty();
        }

        /// <summary>
        /// Starts a changed case that is to be saved as the planning model's case.
        /// </summary>
        public void CreateNewCase(string name)
        {
            var newCase = this.CreateCase(name);
            newCase.IsDirty = true;
            this.SetCurrentCase(newCase, this.options.GetPimsModelSaveCaseName());
        }

        /// <summary>
        /// Saves to FileName, or to a file the user picks when there is none.
        /// </summary>
        public void SaveDocument()
        {
            this.Save(null);
        }

        public void ClearDocument()
        {
            this.SetCurrentCase(null, string.Empty);
        }

        public bool IsEmpty()
        {
            return this.currentCase == null;
        }

        public IAfamCase GetCurrentCase()
        {
            return this.currentCase;
        }

        /// <summary>
        /// Runs the command registered in the container under the name; an unregistered name does
        /// nothing, since add-on modules register these commands.
        /// </summary>
        public void RunCommand(string name, object parameter)
        {
            if (this.container.IsRegistered<ICommand>(name))
            {
                this.container.Resolve<ICommand>(name).Execute(parameter);
            }
        }

        /// <summary>
        /// New cases take the unit set stored in the application settings.
        /// </summary>
        public void InitializeGlobalUnitSet()
        {
            this.globalUnitSet = ApplicationSettings.Default.GlobalUnitSet;
        }

        /// <summary>
        /// Makes the branch current, adding it to the case first when it has no such branch.
        /// </summary>
        public void NavigateToCurrentBranchNode(string branch)
        {
            if (!this.currentCase.Branches.Contains(branch))
            {
                this.currentCase.Branches.Add(branch);
                this.currentCase.IsDirty = true;
            }
            this.currentCase.CurrentBranch = branch;
            this.OnPropertyChanged("CurrentBranch");
        }

        /// <summary>
        /// Asks for a case file to save to; null when the user cancels.
        /// </summary>
        internal static string AskSaveFileName()
        {
            var dialog = new SaveFileDialog { Filter = "Northwind Assay Management Case (*.afam)|*.afam" };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        private IAfamCase CreateCase(string name)
        {
            var newCase = this.caseManager.CreateCase(name);
            newCase.UnitSet = this.globalUnitSet;
            return newCase;
        }

        private void SetCurrentCase(IAfamCase afamCase, string fileName)
        {
            this.currentCase = afamCase;
            this.FileName = fileName;
            this.OnPropertyChanged("CurrentCase");
        }

        private void Save(object parameter)
        {
            var fileName = parameter as string;
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = string.IsNullOrEmpty(this.FileName) ? AskSaveFileName() : this.FileName;
            }
            if (fileName != null)
            {
                this.caseManager.SaveCase(this.currentCase, fileName);
                this.FileName = fileName;
                this.OnPropertyChanged("FileName");
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
