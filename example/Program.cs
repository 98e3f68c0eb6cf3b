// The library's one example: builds a small settings document, saves it and loads it back.
using System;
using System.IO;
using OperClass;

// Falls back to a file in the system temp directory when no path argument is given.
string file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "operxml-example.xml");

OperXml xml = new OperXml();
xml.createXmlDoc("cfg");
// Missing db ancestors are created on the way, and OutErr would refuse a second host.
xml.insertXmlNode("/cfg/db/host", "localhost", InsertModeType.SingleNode_OutErr);
xml.insertXmlNode("/cfg/db/port", "5432", InsertModeType.SingleNode_OutErr);
// Adds a user child with an id attribute and text; EnableDouble lets the next call add a second
// user beside it.
xml.insertXmlNode("/cfg/users", "user", "id", "1", "ann", InsertModeType.EnableDouble);
xml.insertXmlNode("/cfg/users", "user", "id", "2", "bob", InsertModeType.EnableDouble);
Console.WriteLine("host: " + xml.getXmlNodeText("/cfg/db/host"));
// Reads the id attribute of the first user, "1".
Console.WriteLine("first user's id: " + xml.getXmlNodeText("/cfg/users", "user", "id"));

xml.updateXmlNode("/cfg/db/port", "6543");
// After this only bob remains, and port now reads 6543.
xml.deleteXmlNode("/cfg/users/user[@id='1']");
if (!xml.ExportXml(xml.pubXmlDoc, file))
{
    Console.WriteLine(xml.errMessage);
    return 1;
}

OperXml loaded = new OperXml();
if (!loaded.ImportXml(file))
{
    Console.WriteLine(loaded.errMessage);
    return 1;
}
// pvFileNameXPath holds the path the document was imported from.
Console.WriteLine("saved to " + loaded.pvFileNameXPath + ": " + loaded.XmlToString());
Console.WriteLine("port read back: " + loaded.getXmlNodeText("/cfg/db/port"));
return 0;
