/*
 * Checks that the built installer executable embeds Nature.dll, the module manifest and script
 * files and Example.ps1 as manifest resources named NaturePS.Installer. followed by the file name,
 * and that the embedded Nature.dll matches, byte for byte, the Nature.dll in the test output. The
 * executable is read through its PE metadata, without being loaded.
 */
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Xunit;

namespace Nature.Tests
{
    public class InstallerTests
    {
        [Fact]
        public void EmbedsTheModuleFilesUnderTheNamesCopyResourcesReads()
        {
            // The configuration folder name comes from the test output path, so the installer of
            // the same build configuration is read; the relative path depends on the working
            // directory.
            var configuration = new DirectoryInfo(System.AppContext.BaseDirectory).Parent.Name; // bin/<configuration>/net10.0
            var installer = Path.Combine("..", "..", "..", "..", "..", "002_NaturePSInstaller", "src", "NaturePS.Installer", "bin", configuration, "net48", "NaturePS.Installer.exe");
            using (var pe = new PEReader(File.OpenRead(installer)))
            {
                var metadata = pe.GetMetadataReader();
                var names = metadata.ManifestResources.Select(h => metadata.GetString(metadata.GetManifestResource(h).Name)).ToList();
                foreach (var file in new[] { "Nature.dll", "Nature.psd1", "Nature.psm1", "Example.ps1" })
                    Assert.Contains("NaturePS.Installer." + file, names);

                var dll = metadata.GetManifestResource(metadata.ManifestResources.Single(h => metadata.GetString(metadata.GetManifestResource(h).Name) == "NaturePS.Installer.Nature.dll"));
                // An embedded managed resource sits in the CLR resources section at its offset,
                // preceded by a four-byte length, which is read before the bytes.
                var resources = pe.GetSectionData(pe.PEHeaders.CorHeader.ResourcesDirectory.RelativeVirtualAddress);
                var reader = resources.GetReader((int)dll.Offset, resources.Length - (int)dll.Offset);
                var length = reader.ReadInt32();
                var bytes = reader.ReadBytes(length);
                Assert.Equal(File.ReadAllBytes("Nature.dll"), bytes);
            }
        }
    }
}
