/*
 * Checks OperXml with xUnit by loading a document from a string or a temp file, running one kind
 * of operation and comparing the serialized XML, a returned value or errMessage. The field
 * initializer runs for each test instance, so every test gets its own temporary directory, and
 * Dispose deletes it recursively. The shared cfg sample has two host elements, two user elements
 * with id attributes and a ver attribute on the root. This lets tests see which of several matches
 * a call reads, changes or removes.
 */
using System;
using System.IO;
using System.Xml;
using OperClass;
using Xunit;

public class OperXmlTests : IDisposable
{
    private readonly string dir = Directory.CreateTempSubdirectory("operxml").FullName;

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Asserts that parsing succeeded, so a bad literal fails here and later assertions never run
    /// against an empty document.
    /// </summary>
    private static OperXml load(string text)
    {
        OperXml xml = new OperXml();
        Assert.True(xml.StringToXml(text));
        return xml;
    }

    /// <summary>
    /// Several tests compare XmlToString output with this exact string, so the order of elements
    /// and attributes matters.
    /// </summary>
    private const string cfg = "<cfg ver=\"2\"><db><host>a</host><host>b</host></db><users><user id=\"1\">ann</user><user id=\"2\">bob</user></users></cfg>";

    [Fact]
    public void CreateXmlFileWritesAnEmptyRoot()
    {
        string plain = Path.Combine(dir, "plain.xml"), dom = Path.Combine(dir, "dom.xml");
        OperXml xml = new OperXml();
        Assert.True(xml.createXmlFile(plain, "cfg"));
        // The overload with the extra true argument must also produce a file whose root ImportXml
        // reads back under the given name.
        Assert.True(xml.createXmlFile(dom, "data", true));
        Assert.True(xml.ImportXml(plain));
        Assert.Equal("cfg", xml.pubXmlDoc.DocumentElement.Name);
        Assert.True(xml.ImportXml(dom));
        Assert.Equal("data", xml.pubXmlDoc.DocumentElement.Name);
    }

    [Fact]
    public void CreateXmlDocStartsOneRootOnly()
    {
        OperXml xml = new OperXml();
        Assert.True(xml.createXmlDoc("cfg"));
        Assert.Equal("<cfg></cfg>", xml.XmlToString());
        // A second call on the same instance fails because a document already exists, and only the
        // start of the message is checked.
        Assert.False(xml.createXmlDoc("other"));
        Assert.StartsWith("创建xmldocument错误", xml.errMessage);
    }

    [Fact]
    public void ImportXmlAndStringToXmlLoadADocument()
    {
        string file = Path.Combine(dir, "in.xml");
        File.WriteAllText(file, cfg);
        OperXml xml = new OperXml();
        Assert.True(xml.ImportXml(file));
        Assert.Equal(cfg, xml.XmlToString());
        Assert.True(xml.StringToXml("<x/>"));
        // The output is reserialized, so "<x/>" comes back as "<x />" rather than verbatim.
        Assert.Equal("<x />", xml.XmlToString());
        Assert.False(xml.StringToXml(""));
        Assert.Equal("xml字符串为空！", xml.errMessage);
    }

    [Fact]
    public void GetXmlNodeTextReadsTextsAndAttributes()
    {
        OperXml xml = load(cfg);
        // The XPath index [2] selects the second host, "b".
        Assert.Equal("b", xml.getXmlNodeText("/cfg/db/host[2]"));
        // With a child name, the first matching child under the parent path is read; adding an
        // attribute name reads that child's attribute instead.
        Assert.Equal("ann", xml.getXmlNodeText("/cfg/users", "user"));
        Assert.Equal("1", xml.getXmlNodeText("/cfg/users", "user", "id"));
        // An empty parent path with child "cfg" reaches the root, whose ver attribute is "2".
        Assert.Equal("2", xml.getXmlNodeText("", "cfg", "ver"));
        Assert.Equal("ann", xml.getXmlNodeText("/cfg/*", "user"));
        Assert.Equal("1", xml.getXmlNodeText("/cfg/*", "user", "id"));
        // A missing node yields the literal string "<error>" and sets errMessage, rather than
        // returning null.
        Assert.Equal("<error>", xml.getXmlNodeText("/cfg/port"));
        Assert.Equal("<error>", xml.getXmlNodeText("/cfg", "port"));
        Assert.Equal("<error>", xml.getXmlNodeText("/cfg", "port", "id"));
        Assert.Equal("该节点不存在，取值错误！", xml.errMessage);
    }

    [Fact]
    public void InsertXmlNodeFollowsItsMode()
    {
        OperXml xml = load("<cfg><db><host>a</host></db></cfg>");
        // Trace: EnableDouble appends "b" after "a", Modification rewrites the first host to "c",
        // and OutErr refuses because a host exists, giving "c" then "b".
        Assert.True(xml.insertXmlNode("/cfg/db/host", "b", InsertModeType.EnableDouble));
        Assert.True(xml.insertXmlNode("/cfg/db/host", "c", InsertModeType.SingleNode_Modification));
        Assert.False(xml.insertXmlNode("/cfg/db/host", "d", InsertModeType.SingleNode_OutErr));
        Assert.Equal("已存在节点，添加错误", xml.errMessage);
        // The missing log and file ancestors are created along the way.
        Assert.True(xml.insertXmlNode("/cfg/log/file/name", "x.log", InsertModeType.SingleNode_OutErr));
        Assert.Equal("<cfg><db><host>c</host><host>b</host></db><log><file><name>x.log</name></file></log></cfg>", xml.XmlToString());

        xml = load("<cfg><users /></cfg>");
        Assert.True(xml.insertXmlNode("/cfg/users", "user", "id", "1", "ann", InsertModeType.EnableDouble));
        Assert.True(xml.insertXmlNode("/cfg/users", "user", "id", "2", "bob", InsertModeType.EnableDouble));
        // With two users present, Modification overwrites the first one (id 1, ann) with id 3 and
        // cy.
        Assert.True(xml.insertXmlNode("/cfg/users", "user", "id", "3", "cy", InsertModeType.SingleNode_Modification));
        Assert.False(xml.insertXmlNode("/cfg/users", "user", "id", "4", "dan", InsertModeType.SingleNode_OutErr));
        Assert.Equal("已存在节点，添加错误", xml.errMessage);
        // Empty attribute name and value give a plain member element, and the absent groups/admin
        // path is built first.
        Assert.True(xml.insertXmlNode("/cfg/groups/admin", "member", "", "", "ann", InsertModeType.SingleNode_OutErr));
        Assert.Equal("<cfg><users><user id=\"3\">cy</user><user id=\"2\">bob</user></users><groups><admin><member>ann</member></admin></groups></cfg>", xml.XmlToString());
    }

    [Fact]
    public void UpdateXmlNodeChangesOrInserts()
    {
        OperXml xml = load("<cfg><db><host>a</host></db></cfg>");
        Assert.True(xml.updateXmlNode("/cfg/db/host", "b"));
        // Updating a path that does not exist inserts it, appended after host.
        Assert.True(xml.updateXmlNode("/cfg/db/port", "5432"));
        // Adds the tls attribute to the existing host and replaces its text, so "b" becomes "c".
        Assert.True(xml.updateXmlNode("/cfg/db", "host", "tls", "on", "c"));
        Assert.True(xml.updateXmlNode("/cfg/db", "user", "", "", "ann"));
        Assert.Equal("<cfg><db><host tls=\"on\">c</host><port>5432</port><user>ann</user></db></cfg>", xml.XmlToString());
    }

    [Fact]
    public void DeleteXmlNodeRemovesAttributesAndNodes()
    {
        OperXml xml = load(cfg);
        // Removes only the id attribute of the first user; the element and its text stay.
        Assert.True(xml.deleteXmlNode("/cfg/users", "user", "id"));
        Assert.True(xml.deleteXmlNode("/cfg/db", "host"));
        // The first host went in the previous call, so this removes "b", and the emptied db
        // serializes as <db></db>.
        Assert.True(xml.deleteXmlNode("/cfg/db/host"));
        Assert.Equal("<cfg ver=\"2\"><db></db><users><user>ann</user><user id=\"2\">bob</user></users></cfg>", xml.XmlToString());
        Assert.False(xml.deleteXmlNode("/cfg/db/host"));
        Assert.Equal("不存在此节点!请勿重复删除", xml.errMessage);
        Assert.False(xml.deleteXmlNode("/cfg/db", "host"));
        Assert.False(xml.deleteXmlNode("/cfg/db", "host", "id"));

        xml = load(cfg);
        // The wildcard parent still reaches users: first ann is deleted, then the id of bob, which
        // is now the first user.
        Assert.True(xml.deleteXmlNode("/cfg/*", "user"));
        Assert.True(xml.deleteXmlNode("/cfg/*", "user", "id"));
        Assert.Equal("<cfg ver=\"2\"><db><host>a</host><host>b</host></db><users><user>bob</user></users></cfg>", xml.XmlToString());
    }

    [Fact]
    public void ExportWritesStringAndFile()
    {
        string file = Path.Combine(dir, "out.xml");
        OperXml xml = load(cfg);
        Assert.Equal(cfg, xml.XmlToString());
        // XmlToString also stores its result in tmpXmlStr.
        Assert.Equal(cfg, xml.tmpXmlStr);
        Assert.True(xml.ExportXml(xml.pubXmlDoc, file));
        // Exporting records the target path in pvFileNameXPath.
        Assert.Equal(file, xml.pvFileNameXPath);
        Assert.Equal(cfg, File.ReadAllText(file));
        Assert.False(xml.ExportXml(null, file));
    }

    [Fact]
    public void DuplicateNodeCopiesASubtree()
    {
        OperXml xml = load(cfg);
        // The copy is a new document whose root is the selected node.
        Assert.True(xml.DuplicateNode(xml.pubXmlDoc, "/cfg/users", out XmlDocument copy));
        Assert.Equal("<users><user id=\"1\">ann</user><user id=\"2\">bob</user></users>", copy.OuterXml);
        // An empty path copies the whole document, and a missing one returns false with a null
        // copy.
        Assert.True(xml.DuplicateNode(xml.pubXmlDoc, "", out copy));
        Assert.Equal(cfg, copy.OuterXml);
        Assert.False(xml.DuplicateNode(xml.pubXmlDoc, "/cfg/none", out copy));
        Assert.Null(copy);
    }

    [Fact]
    public void GetNodeListSelectsAllMatches()
    {
        XmlNodeList list = load(cfg).GetNodeList("/cfg/users/user");
        Assert.Equal(2, list.Count);
        Assert.Equal("bob", list[1].InnerText);
    }

    [Fact]
    public void DestructorReleasesTheDocument()
    {
        string file = Path.Combine(dir, "in.xml");
        File.WriteAllText(file, cfg);
        OperXml xml = load("<old/>");
        XmlDocument old = xml.pubXmlDoc;
        // Destructor clears pubXmlDoc, and a later ImportXml builds a new document instead of
        // reusing the old one.
        xml.Destructor();
        Assert.Null(xml.pubXmlDoc);
        Assert.True(xml.ImportXml(file));
        Assert.NotSame(old, xml.pubXmlDoc);
        Assert.Equal("ann", xml.getXmlNodeText("/cfg/users/user"));
    }

    [Fact]
    public void ErrorPathsGiveTheirResults()
    {
        string file = Path.Combine(dir, "in.xml");
        File.WriteAllText(file, cfg);
        OperXml xml = new OperXml();
        Assert.False(xml.ImportXml(Path.Combine(dir, "missing.xml")));
        Assert.Equal("文件不存在", xml.errMessage);
        Assert.True(xml.ImportXml(file));
        Assert.Equal(file, xml.pvFileNameXPath);

        // An empty child name with an attribute name reads the attribute from the node at the
        // parent path itself, here the second user.
        Assert.Equal("2", xml.getXmlNodeText("/cfg/users/user[2]", "", "id"));

        // XPath predicates such as an index or an attribute test also select the node to delete.
        Assert.True(xml.deleteXmlNode("/cfg/db/host[2]"));
        Assert.True(xml.deleteXmlNode("/cfg/users/user[@id='2']"));
        Assert.Equal("<cfg ver=\"2\"><db><host>a</host></db><users><user id=\"1\">ann</user></users></cfg>", xml.XmlToString());

        Assert.False(xml.updateXmlNode("/zzz/port", "5432"));
        // An element name containing a space makes update return false.
        Assert.False(xml.updateXmlNode("/cfg", "bad name", "", "", "x"));
    }
}
