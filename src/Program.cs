/*
 * Finds every .gxl file under the folder named by the first argument and turns each into a
 * comma-separated .dat file. Main picks the output path, and ConvertGXLToDAT reads the XML and
 * writes a header, schema lines for vertices and edges, then one line per vertex and per edge.
 * Edges name their endpoints by the 1-based position that getVertexIndexForEdge finds, which is
 * the same numbering the vertex lines print.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace ParseXML
{
    class Program
    {
        static int Main(string[] args)
        {
            // The root folder comes from args[0], so a run with no arguments throws before any
            // file is read.
            string[] files = Directory.GetFiles(args[0], "*.gxl", SearchOption.AllDirectories);
            foreach (var file in files)
            {
                // Drops the file name from the full path, so "a/b/g.gxl" gets its output in
                // "a/b_DAT/g.dat".
                string outFolder = file.Replace(Path.DirectorySeparatorChar + Path.GetFileName(file), "") + "_DAT";
                if (!Directory.Exists(outFolder))
                {
                    Directory.CreateDirectory(outFolder);
                }
                ConvertGXLToDAT(file, outFolder + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(file) + ".dat");
            }
            return 0;
        }

        static void ConvertGXLToDAT(string path, string outFile)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, references to external DTDs or entities are not fetched while
            // loading.
            doc.XmlResolver = null;
            doc.Load(path);

            XmlNodeList graph = doc.GetElementsByTagName("graph");
            XmlNodeList nodes = doc.GetElementsByTagName("node");
            XmlNodeList edges = doc.GetElementsByTagName("edge");

            using (StreamWriter outStream = new StreamWriter(outFile))
            {
                XmlAttribute edgeMode = graph.Item(0).Attributes["edgemode"];
                // The header is the value of the graph element's first attribute, whatever it is
                // named, then its edgemode or "undirected" when it is missing or empty; <graph
                // id="g" edgemode="directed"> gives "g directed".
                outStream.WriteLine(graph.Item(0).Attributes[0].Value + " " + (edgeMode != null && !String.IsNullOrEmpty(edgeMode.Value) ? edgeMode.Value : "undirected"));

                StringBuilder sb = new StringBuilder();
                if (nodes.Count > 0)
                {
                    // The schema comes from the first node alone: each child gives its name
                    // attribute and the tag of its own first child, so <attr
                    // name="w"><float>2</float></attr> adds "w:float,", trailing comma included.
                    foreach (XmlNode attr in nodes.Item(0).ChildNodes)
                    {
                        sb.Append(attr.Attributes["name"].Value + ":" + attr.ChildNodes[0].Name + ",");
                    }
                    outStream.WriteLine("V,id,attributes:" + nodes.Item(0).ChildNodes.Count + "," + sb);
                }
                if (edges.Count > 0)
                {
                    sb = new StringBuilder();
                    foreach (XmlNode attr in edges.Item(0).ChildNodes)
                    {
                        sb.Append(attr.Attributes["name"].Value + ":" + attr.ChildNodes[0].Name + ",");
                    }
                    outStream.WriteLine("E,from,to,attributes:" + edges.Item(0).ChildNodes.Count + "," + sb);
                }

                // Vertices are numbered from 1 in document order, the same walk
                // getVertexIndexForEdge repeats.
                int index = 1;
                foreach (XmlNode vertex in nodes)
                {
                    StringBuilder line = new StringBuilder();
                    line.Append("V,");
                    line.Append((index++) + ",");
                    line.Append(vertex.Attributes["id"].Value + ",");

                    for (int i = 0; i < vertex.ChildNodes.Count; i++)
                    {
                        // Here the last attribute gets no trailing comma, unlike the schema lines.
                        line.Append(vertex.ChildNodes[i].Attributes["name"].Value + ":" + vertex.ChildNodes[i].InnerText + (i == vertex.ChildNodes.Count - 1 ? "" : ","));
                    }

                    outStream.WriteLine(line);
                }

                foreach (XmlNode edge in edges)
                {
                    StringBuilder line = new StringBuilder();
                    line.Append("E,");
                    // Each endpoint is found by scanning all nodes, so the work grows with nodes
                    // times edges.
                    line.Append(getVertexIndexForEdge(edge.Attributes["from"].Value, nodes) + ",");
                    line.Append(getVertexIndexForEdge(edge.Attributes["to"].Value, nodes) + ",");
                    // The original endpoint ids are kept as well, joined by "|".
                    line.Append(edge.Attributes["from"].Value + "|" + edge.Attributes["to"].Value + ",");

                    for (int i = 0; i < edge.ChildNodes.Count; i++)
                    {
                        line.Append(edge.ChildNodes[i].Attributes["name"].Value + ":" + edge.ChildNodes[i].InnerText + (i == edge.ChildNodes.Count - 1 ? "" : ","));
                    }

                    outStream.WriteLine(line);
                }

                outStream.Close();
            }
        }

        static int getVertexIndexForEdge(string vertexID, XmlNodeList vertices)
        {
            int i = 1;
            foreach (XmlNode n in vertices)
            {
                if (n.Attributes["id"].Value == vertexID)
                {
                    return i;
                }
                i++;
            }
            // No match gives 0, which no real vertex gets since numbering starts at 1.
            return 0;
        }
    }
}
