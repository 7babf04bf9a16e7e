/*
 * Runs the ParseXML program's entry point in-process against temporary folders of .gxl files and
 * checks the .dat text it writes. Each test writes graphs with WriteGraph, calls Run on the
 * folder, then reads output from a sibling folder named with "_DAT" appended.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace ParseXML.Tests
{
    public class ProgramTests
    {
        static string WriteGraph(string folder, string name, string gxl)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name + ".gxl"), gxl);
            return folder;
        }

        static void Run(string folder)
        {
            // The entry point's single string-array parameter must be wrapped in an object array,
            // because Invoke takes the whole argument list.
            Assembly.Load("ParseXML").EntryPoint.Invoke(null, new object[] { new[] { folder } });
        }

        [Fact]
        public void WritesEveryGraphUnderTheFolderToItsSiblingDatFolder()
        {
            string gxl = "<?xml version=\"1.0\"?>\n<!DOCTYPE gxl SYSTEM \"http://www.gupro.de/GXL/gxl-1.0.dtd\">\n"
                + "<gxl><graph id=\"molecule_1\" edgeids=\"false\" edgemode=\"undirected\">\n"
                + "<node id=\"_1\"><attr name=\"symbol\"><string>C</string></attr><attr name=\"charge\"><int>0</int></attr></node>\n"
                + "<node id=\"_2\"><attr name=\"symbol\"><string>O</string></attr><attr name=\"charge\"><int>1</int></attr></node>\n"
                + "<edge from=\"_1\" to=\"_2\"><attr name=\"valence\"><int>2</int></attr></edge>\n"
                + "<edge from=\"_2\" to=\"_9\"><attr name=\"valence\"><int>1</int></attr></edge>\n"
                + "</graph></gxl>\n";
            // A fresh GUID-named temp folder keeps each test's input and "_DAT" output apart from
            // other runs.
            string folder = WriteGraph(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), "m1", gxl);
            WriteGraph(Path.Combine(folder, "sub"), "m2", gxl);

            Run(folder);

            // Nodes are numbered from 1 in file order, and the second edge's "_9" matches no node,
            // so this test expects index 0 for it.
            string[] expected =
            {
                "molecule_1 undirected",
                "V,id,attributes:2,symbol:string,charge:int,",
                "E,from,to,attributes:1,valence:int,",
                "V,1,_1,symbol:C,charge:0",
                "V,2,_2,symbol:O,charge:1",
                "E,1,2,_1|_2,valence:2",
                "E,2,0,_2|_9,valence:1",
            };
            Assert.Equal(expected, File.ReadAllLines(folder + "_DAT/m1.dat"));
            // The nested "sub" folder is expected to get its own "sub_DAT" beside it, inside the
            // top folder.
            Assert.Equal(expected, File.ReadAllLines(Path.Combine(folder, "sub_DAT", "m2.dat")));
        }

        [Theory]
        [InlineData(" edgemode=\"directed\"", "g directed")]
        [InlineData(" edgemode=\"\"", "g undirected")]
        [InlineData("", "g undirected")]
        public void HeaderWritesTheEdgeModeOrUndirected(string edgeMode, string header)
        {
            // A graph with no nodes or edges is expected to produce only the header line.
            string folder = WriteGraph(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), "g", "<gxl><graph id=\"g\"" + edgeMode + "/></gxl>");

            Run(folder);

            Assert.Equal(new[] { header }, File.ReadAllLines(folder + "_DAT/g.dat"));
        }
    }
}
