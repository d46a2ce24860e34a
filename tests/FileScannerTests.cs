/*
 * Checks FileScanner's file type, AUTOSAR version, version string and bus kinds on generated
 * files: an AUTOSAR 4 file, an AUTOSAR 3 file, a FIBEX file and a path with no file.
 */
using System.Collections.Generic;
using System.Linq;
using Vector.CANalyzer.NetworkBrowser;
using Xunit;

namespace NetworkBrowser.Tests
{
    public class FileScannerTests
    {
        [Fact]
        public void AutosarFileGivesItsVersionAndBusKinds()
        {
            string path = TestFiles.Autosar(new[] { "Engine" }, TestFiles.Cluster("CAN", "Body"), TestFiles.Cluster("FLEXRAY", "Chassis"));

            FileScanner scanner = new FileScanner(path);

            Assert.Equal(XMLFileType.AUTOSAR, scanner.GetXMLFileType());
            Assert.Equal(AUTOSARVersion.ASRVersion40OrHigher, scanner.GetASRFileVersion());
            // TestFiles writes AUTOSAR_4-0-3.xsd into the schema location, which this expected
            // string matches.
            Assert.Equal("4-0-3", scanner.GetASRVersionString());
            // Sorted first so the check does not depend on the order in which the scanner lists
            // the kinds.
            Assert.Equal(new List<BusType> { BusType.CAN, BusType.FlexRay }, scanner.GetContainedNetworks().OrderBy(bus => bus).ToList());
        }

        [Fact]
        public void Autosar3VersionEndingTheLineIsRead()
        {
            // The schema location's value breaks its line right after the namespace part, and the
            // version must still be read from the end of that line.
            string path = TestFiles.Write(".arxml", "<?xml version=\"1.0\"?>\n<AUTOSAR xsi:schemaLocation=\"http://autosar.org/3.2.1\n"
                + " AUTOSAR_321.xsd\" xmlns=\"http://autosar.org/3.2.1\">\n</AUTOSAR>\n");

            FileScanner scanner = new FileScanner(path);

            Assert.Equal(AUTOSARVersion.ASRVersion3x, scanner.GetASRFileVersion());
            Assert.Equal("3.2.1", scanner.GetASRVersionString());
        }

        [Fact]
        public void FibexAndMissingFiles()
        {
            string fibex = TestFiles.Write(".xml", "<?xml version=\"1.0\"?>\n<fx:FIBEX xmlns:fx=\"http://www.asam.net/xml/fbx\">\n<fx:CLUSTERS>\n"
                + "<fx:CLUSTER><fx:PROTOCOL>CAN</fx:PROTOCOL></fx:CLUSTER>\n</fx:CLUSTERS>\n</fx:FIBEX>\n");
            FileScanner scanner = new FileScanner(fibex);
            Assert.Equal(XMLFileType.FIBEX, scanner.GetXMLFileType());
            Assert.Equal(new List<BusType> { BusType.CAN }, scanner.GetContainedNetworks());

            // Appending a suffix gives a path with no file behind it.
            FileScanner missing = new FileScanner(fibex + ".missing.arxml");
            Assert.Equal(XMLFileType.Undefined, missing.GetXMLFileType());
            Assert.Empty(missing.GetContainedNetworks());
        }
    }
}
