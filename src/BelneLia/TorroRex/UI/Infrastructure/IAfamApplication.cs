using System.Windows.Input;

namespace BelneLia.TorroRex.UI.Infrastructure
{
    public interface IAfamApplication
    {
        IAfamDocument Document { get; }

        ICommand OpenFileCommand { get; }

        bool OpenDocument(string fileName);
    }

    public interface IAfamStartPage
    {
        void ShowStartPage();
    }

    /// <summary>
    /// The entrance to the host program's template editor, which an add-on module provides.
    /// </summary>
    public interface IAfamReCutEntrance
    {
        void ShowPIMSTemplateEditorControl(bool createNewTab, IAfamViewModel viewModel);
    }

    public interface IAfamViewModel
    {
    }
}
