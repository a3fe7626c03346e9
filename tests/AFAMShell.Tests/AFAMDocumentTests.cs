/*
 * Tests the case document's behaviour through the container, against a fresh model folder for each
 * test. The constructor builds the container, points the options at a mapping file inside the test
 * folder, creates the model folder and then resolves the document. Each test drives the document
 * and case manager together: it creates or opens a case, navigates branches, saves or closes, and
 * checks the case and the file's in-use state. Dispose closes any case a test left open before
 * deleting the folder, so no file stays locked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using BelneLia.TorroRex.Infrastructure;
using BelneLia.TorroRex.UI.Infrastructure;
using BelneLia.TorroRex.Utility;
using Unity;
using Xunit;

namespace BelneLia.TorroRex.Shell.Tests
{
    /// <summary>
    /// The case document's rules, with the document, options and case manager joined in a
    /// container as the shell's bootstrapper joins them, and the model folder in a folder of the
    /// test's own.
    /// </summary>
    public class AFAMDocumentTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own random folder
        /// under the temp path, and Dispose removes it with its contents.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        private readonly IUnityContainer container = new UnityContainer();
        private readonly IAfamCaseManager caseManager;
        private readonly IAfamOptions options;
        private readonly IAfamDocument document;

        public AFAMDocumentTests()
        {
            // Singleton registrations make every resolve of these interfaces in this container
            // return one instance, so the test's case manager and options are the same objects the
            // container gives out later.
            this.container.RegisterSingleton<IAfamOptions, AFAMOptions>();
            this.container.RegisterSingleton<IAfamCaseManager, AFAMCaseManager>();
            this.container.RegisterSingleton<IAfamDocument, AFAMDocument>();
            this.caseManager = this.container.Resolve<IAfamCaseManager>();
            this.options = this.container.Resolve<IAfamOptions>();
            // The mapping file sits in folder\Crude, so the model path the options derive from it
            // is that folder, as AFAMOptionsAndPlugInTests expects; the folder is created here
            // because nothing else in the setup writes it.
            this.options.PimsAfamMappingDataXml = Path.Combine(this.folder, "Crude", "mapping.xml");
            this.options.SetPimsModelPathAndName();
            Directory.CreateDirectory(this.options.PimsModelPath);
            this.document = this.container.Resolve<IAfamDocument>();
            this.document.InitializeGlobalUnitSet();
        }

        public void Dispose()
        {
            // Only a non-empty document has a current case to close; the invalid-file theory
            // leaves the document empty, so CloseCase is skipped there.
            if (!this.document.IsEmpty())
            {
                this.caseManager.CloseCase(this.document.GetCurrentCase());
            }
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void SavedCaseOpensAgainAsItWasSaved()
        {
            this.document.CreateNewCase("Crude case");
            this.document.NavigateToCurrentBranchNode("Base");
            this.document.NavigateToCurrentBranchNode("Winter");
            this.document.SaveDocument();
            // The path is read before the case is closed and the document cleared, so the same
            // file can be reopened and compared afterwards.
            var file = this.document.FileName;
            this.caseManager.CloseCase(this.document.GetCurrentCase());
            this.document.ClearDocument();

            var reopened = this.document.OpenDocument(file);

            Assert.Equal("Crude case", reopened.Name);
            // The unit set is expected to match the global setting applied by
            // InitializeGlobalUnitSet in the constructor.
            Assert.Equal(ApplicationSettings.Default.GlobalUnitSet, reopened.UnitSet);
            // Branches are expected in the order they were navigated, with the last one current,
            // and a freshly opened case is expected to be clean.
            Assert.Equal(new[] { "Base", "Winter" }, reopened.Branches);
            Assert.Equal("Winter", reopened.CurrentBranch);
            Assert.False(reopened.IsDirty);
            Assert.Equal(file, this.document.FileName);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not a case")]
        [InlineData("<Assay Name=\"Crude\" />")]
        public void WhatIsNoCaseOpensAsNullAndIsNotKeptOpen(string content)
        {
            // The null case writes no file, so the path does not exist; "not a case" is not XML;
            // the Assay element is XML with the wrong root. Each is expected to give null, leave
            // the document empty and leave the file unlocked.
            var file = Path.Combine(this.folder, "other.afam");
            if (content != null)
            {
                File.WriteAllText(file, content);
            }

            Assert.Null(this.document.OpenDocument(file));
            Assert.True(this.document.IsEmpty());
            Assert.False(AFAMUtility.CheckFileAlreadyInUsing(file));
        }

        [Fact]
        public void OpenCaseFileIsInUseUntilTheCaseManagerClosesIt()
        {
            var file = Path.Combine(this.folder, "crude.afam");
            // A minimal case file is written: an AfamCase root holding a single branch.
            File.WriteAllText(file, "<AfamCase Name=\"Crude\"><Branch Name=\"Base\" /></AfamCase>");

            var afamCase = this.document.OpenDocument(file);

            Assert.True(AFAMUtility.CheckFileAlreadyInUsing(file));
            this.caseManager.CloseCase(afamCase);
            Assert.False(AFAMUtility.CheckFileAlreadyInUsing(file));
        }

        [Fact]
        public void ModelCaseIsNamedChangedAndHasTheModelFileWithItsBranchAddedOnceAndCurrent()
        {
            this.document.CreateNewCase("Crude case");
            this.document.NavigateToCurrentBranchNode("Winter");
            // Navigating to the same branch twice is expected to list it once.
            this.document.NavigateToCurrentBranchNode("Winter");

            var afamCase = this.document.GetCurrentCase();
            Assert.Equal("Crude case", afamCase.Name);
            Assert.True(afamCase.IsDirty);
            // An unsaved case is expected to take the options' save-case name, the model path plus
            // the model name plus ".afam".
            Assert.Equal(this.options.GetPimsModelSaveCaseName(), this.document.FileName);
            Assert.Equal(new[] { "Winter" }, afamCase.Branches);
            Assert.Equal("Winter", afamCase.CurrentBranch);
        }

        [Fact]
        public void RunCommandRunsOnlyTheCommandRegisteredUnderTheName()
        {
            var command = new RecordingCommand();
            this.container.RegisterInstance<ICommand>("InitializeLibraryMigration", command);

            this.document.RunCommand("InitializeLibraryMigration", "argument");
            // Nothing is registered under the second name in this container. The test expects that
            // call to run no command and throw nothing, so only "argument" is recorded.
            this.document.RunCommand("InitializeAfamIntegrator", "other");

            Assert.Equal(new object[] { "argument" }, command.Parameters);
        }

        /// <summary>
        /// Records each Execute parameter in call order; CanExecute is always true, and handlers
        /// added to CanExecuteChanged are dropped.
        /// </summary>
        private class RecordingCommand : ICommand
        {
            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public List<object> Parameters { get; } = new List<object>();

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                this.Parameters.Add(parameter);
            }
        }
    }
}
