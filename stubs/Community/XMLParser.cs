// Stand-in for the community XMLParser/XMLNode/XMLNodeList scripts (not the original code): System.Xml does the parsing; the tree keeps the classic shape.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

// A node is a Hashtable: "@attr" -> attribute value, "_text" -> the element's own text, and each child
// tag -> an XMLNodeList of the children with that tag. Parse returns a root node holding the document
// element under its tag, so paths read "careerLevels>0>level".
public class XMLParser
{
	public XMLNode Parse(string content)
	{
		XMLNode root = new XMLNode();
		if (string.IsNullOrWhiteSpace(content)) return root;
		try
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			settings.IgnoreWhitespace = true;
			XMLNode current = root;
			Stack<XMLNode> parents = new Stack<XMLNode>();
			StringBuilder text = null;
			Stack<StringBuilder> texts = new Stack<StringBuilder>();
			using (XmlReader reader = XmlReader.Create(new StringReader(content.TrimStart('\uFEFF')), settings))
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
					case XmlNodeType.Element:
						XMLNode node = new XMLNode();
						node["_text"] = "";
						for (bool more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute())
							node["@" + reader.Name] = reader.Value;
						reader.MoveToElement();
						XMLNodeList siblings = current[reader.Name] as XMLNodeList;
						if (siblings == null) current[reader.Name] = siblings = new XMLNodeList();
						siblings.Add(node);
						if (!reader.IsEmptyElement)
						{
							parents.Push(current);
							texts.Push(text);
							current = node;
							text = new StringBuilder();
						}
						break;
					case XmlNodeType.Text:
					case XmlNodeType.CDATA:
					case XmlNodeType.SignificantWhitespace:
						if (text != null) text.Append(reader.Value);
						break;
					case XmlNodeType.EndElement:
						current["_text"] = text.ToString();
						current = parents.Pop();
						text = texts.Pop();
						break;
					}
				}
			}
			return root;
		}
		catch (XmlException e)
		{
			Debug.Log("XMLParser: not valid XML (" + e.Message + ")");
			return new XMLNode();
		}
	}
}

public class XMLNode : Hashtable
{
	// "a>0>b": a name takes the list under that key, a number takes that item of the current list.
	public XMLNodeList GetNodeList(string path)
	{
		return GetObject(path) as XMLNodeList;
	}

	public string GetValue(string path)
	{
		return GetObject(path) as string;
	}

	object GetObject(string path)
	{
		object current = this;
		foreach (string step in (path ?? "").Split('>'))
		{
			if (current is XMLNodeList)
			{
				XMLNodeList list = (XMLNodeList)current;
				int index;
				if (!int.TryParse(step.Trim(), out index) || index < 0 || index >= list.Count) return null;
				current = list[index];
			}
			else if (current is XMLNode) current = ((XMLNode)current)[step.Trim()];
			else return null;
			if (current == null) return null;
		}
		return current;
	}
}

public class XMLNodeList : ArrayList
{
}
