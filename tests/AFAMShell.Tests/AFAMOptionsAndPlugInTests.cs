/*
 * Checks AFAMOptions and AFAMPlugInManager directly, without a container. The options are expected
 * to derive the model folder, display name and save-case path from the mapping file's path. The
 * manager is expected to find plug-ins by name and to exit every one it holds.
 */
using System.IO;
using BelneLia.TorroRex.Infrastructure;
using BelneLia.TorroRex.UI.Infrastructure;
using Xunit;

namespace BelneLia.TorroRex.Shell.Tests
{
    public class AFAMOptionsAndPlugInTests
    {
        [Fact]
        public void ModelPathNamesAndSaveCaseNameComeFromTheMappingFile()
        {
            var options = new AFAMOptions();
            // Before a mapping file is set, the save-case name is expected to be empty.
            Assert.Equal(string.Empty, options.GetPimsModelSaveCaseName());

            var modelPath = Path.Combine(Path.GetTempPath(), "models", "Crude");
            options.PimsAfamMappingDataXml = Path.Combine(modelPath, "mapping.xml");
            options.SetPimsModelPathAndName();

            Assert.Equal(modelPath, options.PimsModelPath);
            Assert.Equal("Crude", options.PIMSModelDisplayName);
            Assert.NotEmpty(options.PimsModelName);
            // With the mapping file at temp\models\Crude\mapping.xml, the path is
            // temp\models\Crude and the display name is Crude. The save-case name joins the path,
            // a backslash, the model name and ".afam".
            Assert.Equal(modelPath + "\\" + options.PimsModelName + ".afam", options.GetPimsModelSaveCaseName());
        }

        [Fact]
        public void PlugInManagerFindsPlugInsByNameAndExitsEveryOne()
        {
            var manager = new AFAMPlugInManager();
            var other = new RecordingPlugIn { Name = "Other" };
            var integrator = new RecordingPlugIn { Name = "AFAMPimsIntegrator" };
            manager.AddPlugIn(other);
            manager.AddPlugIn(integrator);

            Assert.Same(integrator, manager.GetPlugInByName("AFAMPimsIntegrator"));
            // An unknown name is expected to give null rather than throw.
            Assert.Null(manager.GetPlugInByName("Missing"));
            manager.ExitAllPlugIn();
            Assert.True(other.Exited && integrator.Exited);
        }

        private class RecordingPlugIn : IAfamPlugIn
        {
            public string Name { get; set; }

            public bool Error { get; set; }

            public bool Exited { get; private set; }

            public void Exit()
            {
                this.Exited = true;
            }
        }
    }
}
