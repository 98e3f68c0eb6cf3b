/*
 * Keeps one XmlDocument per OperXml instance and lets callers build, query, change and remove its
 * nodes through XPath strings, then read it back as text or save it. A document is first filled
 * through ImportXml, StringToXml or createXmlDoc. getXmlNodeText, insertXmlNode, updateXmlNode and
 * deleteXmlNode then work on that shared document, and XmlToString or ExportXml with pubXmlDoc
 * take it out again. Most methods catch exceptions, keep the text in strErrMessage and return
 * false, "" or "<error>", so errMessage is read after a call that fails. An update of a missing
 * node becomes an insert, and an insert in SingleNode_Modification mode of a node that exists
 * becomes an update; the createXmlFile overloads write files directly and leave the shared
 * document alone.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace OperClass
{
    /// <summary>
    /// Chooses how insertXmlNode treats a target that already exists; when the target is absent,
    /// every mode builds the missing path and appends the new element.
    /// </summary>
    public enum InsertModeType : short
    {
        /// <summary>
        /// Adds one more element with the same name under the last node that matches the parent
        /// path, so repeated calls produce siblings.
        /// </summary>
        EnableDouble = 1,
        /// <summary>
        /// Hands an existing node to updateXmlNode, which replaces its text.
        /// </summary>
        SingleNode_Modification = 2,
        /// <summary>
        /// Refuses an existing node: strErrMessage is set and false is returned.
        /// </summary>
        SingleNode_OutErr = 3
    }
    //实现IPubXml 接口
    public class OperXml : IPubXml
    {
        /// <summary>
        /// The one document that every query and edit of this instance reads and writes; Destructor
        /// sets it to null, and only ImportXml and createXmlDoc make a new one.
        /// </summary>
        private XmlDocument tempxmldoc = new XmlDocument(); //公共XML类变量
        /// <summary>
        /// Set by ImportXml even when the file is missing, and by ExportXml after a successful
        /// save; no method shown here reads it back to save.
        /// </summary>
        private string filenamexpath;   //保存文件路径
        /// <summary>
        /// Written only by XmlToString, so tmpXmlStr shows the document as it was at the last
        /// XmlToString call.
        /// </summary>
        private string tempXmlString;   //保存xml文件字符串
        /// <summary>
        /// Successful calls leave this unchanged, so its text belongs to the most recent failure,
        /// not to the most recent call.
        /// </summary>
        private string strErrMessage;   //保存操作界面报错信息

        //构造函数
        public OperXml()
        {
            filenamexpath = "";
            //初始化变量，防止出错了公共变量没有初始化
            tempxmldoc = new XmlDocument();
            strErrMessage = "";
            tempXmlString = "";
            // With whitespace preserved, formatting whitespace is loaded as its own child nodes;
            // the name-matching loops below skip them by testing for XmlElement.
            tempxmldoc.PreserveWhitespace = true;
        }

        public string pvFileNameXPath
        {
            get { return filenamexpath; }
        }

        /// <summary>
        /// Returns the live document, not a copy, so edits made through it are seen by every method
        /// of this instance.
        /// </summary>
        public XmlDocument pubXmlDoc
        {
            get { return tempxmldoc; }
        }

        public string tmpXmlStr
        {
            get { return tempXmlString; }
        }

        public string errMessage
        {
            get { return strErrMessage; }
        }

        #region 创建XML文件--文件级别
        /// <summary> 
        /// 创建一个空XML文件 
        /// </summary> 
        /// <param name="FileNameXPath">文件名路径（绝对相对均可）</param> 
        /// <param name="RootNodeName">根节点的名称</param> 
        /// <returns>是否创建成功</returns> 
        public bool createXmlFile(string FileNameXPath, string RootNodeName)
        {
            //初始化文本编辑器 
            XmlTextWriter textWriter = new XmlTextWriter(FileNameXPath, Encoding.Default);
            // The writer is built before the try, so a path that cannot be opened throws to the
            // caller instead of being reported through errMessage.
            try
            {
                //使用自动缩进便于阅读 
                textWriter.Formatting = Formatting.Indented;
                // Writing a single space between the tags keeps the root from being written as an
                // empty self-closing element; no XML declaration is written because
                // WriteStartDocument is never called.
                textWriter.WriteStartElement(RootNodeName); textWriter.WriteString(" ");
                textWriter.WriteEndElement();
                // The finally block still runs after this return, so the file is closed and
                // flushed before the caller sees true.
                return true;
            }
            catch (Exception ex)
            {
                strErrMessage = "OprXml.createXmlFile 创建xml文件错误" + ex.Message;
                return false;
            }
            finally
            {
                // Closing releases the file; without it the content could stay unwritten and the
                // file locked.
                textWriter.Close();
            }

        }
        /// <summary> 
        /// 创建一个空XML文件（字节流） 
        /// </summary> 
        /// <param name="FileNameXPath">XML文件名绝对路径</param> 
        /// <param name="RootNodeName">根目录名称</param> 
        /// <param name="isDom">是否用Dom</param> 
        /// <returns>是否创建成功</returns> 
        public bool createXmlFile(string FileNameXPath, string RootNodeName, bool isDom)
        {
            try
            {
                // A separate document is built and saved, so the shared document is not touched
                // and does not hold the new file afterwards.
                XmlDocument xmldoc = new XmlDocument();
                XmlElement rootEle = xmldoc.CreateElement(RootNodeName);
                //根节点设为空文本
                rootEle.InnerText = "";
                //根节点插入Dom树 
                xmldoc.AppendChild(rootEle);
                // Save overwrites an existing file at this path.
                xmldoc.Save(FileNameXPath);
                return true;
            }
            catch (Exception ex)
            {
                strErrMessage = "创建xml file错误 " + ex.Message;
                return false;
            }
        }

        #endregion

        #region 创建或导入XML文件到XML文档对象
        /// <summary> 
        /// 创建一个空XML文档 
        /// </summary> 
        /// <param name="rootNodeName">根目录名称</param> 
        /// <returns>是否创建成功</returns> 
        public bool createXmlDoc(string rootNodeName)
        {
            try
            {
                // The document is null only after Destructor; a document made here has
                // PreserveWhitespace left false, unlike the one from the constructor.
                if (tempxmldoc == null)
                {
                    tempxmldoc = new XmlDocument();
                }
                XmlElement rootEle = tempxmldoc.CreateElement(rootNodeName);
                //根节点设为空文本
                rootEle.InnerText = "";
                // A document holds a single root, so this throws when a root already exists and
                // the catch returns false; createXmlDoc works only on an empty document, such as a
                // new instance or one after Destructor.
                tempxmldoc.AppendChild(rootEle);
                return true;
            }
            catch (Exception ex)
            {
                strErrMessage = "创建xmldocument错误:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Every import records filenamexpath and checks that the file exists; a document is
        /// created first only after Destructor(). A malformed file throws to the caller, because
        /// this method has no catch.
        /// </summary>
        public bool ImportXml(string FileName)
        {
            filenamexpath = FileName;
            if (File.Exists(FileName) == false)
            {
                strErrMessage = "文件不存在";
                return false;
            }
            if (tempxmldoc == null)
            {
                // Unlike the constructor, this new document keeps the default PreserveWhitespace
                // of false, so formatting whitespace in the file is dropped on load.
                tempxmldoc = new XmlDocument();
            }
            // Load replaces the whole current content, so edits not exported before are lost.
            tempxmldoc.Load(FileName);
            return true;
        }

        #endregion

        #region 检索XML文件--节点属性

        public string getXmlNodeText(string ParentNodeXPath, string NodeName)
        {
            // The existence check is a single XPath, ParentNodeXPath + "/" + NodeName. The loop
            // below then returns the first direct child whose name matches under the parent of the
            // node found. "<error>" marks a missing node, while "" means a node that was found but
            // is empty, or a failure.
            if (tempxmldoc.SelectSingleNode(ParentNodeXPath + "/" + NodeName) == null)
            {
                strErrMessage = "该节点不存在，取值错误！";
                return "<error>";
            }
            try
            {
                // The XPath is evaluated a second time to reach the parent. If NodeName carries a
                // predicate, such as "item[2]", the guard passes but no element name equals
                // "item[2]", so the loop ends and "" is returned.
                XmlNodeList nodexmllist = tempxmldoc.SelectSingleNode(ParentNodeXPath + "/" + NodeName).ParentNode.ChildNodes;
                foreach (XmlNode xmlnode in nodexmllist)
                {
                    if (xmlnode is XmlElement)
                    {
                        XmlElement nodeele = (XmlElement)xmlnode;
                        if (nodeele.Name == NodeName)
                        {
                            // InnerText joins the text of all descendants, so for an element with
                            // child elements the result is their text run together.
                            return nodeele.InnerText;
                        }
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                strErrMessage = "OprXml.getXmlNodeText 获取节点值错误" + ex.Message;
                return "";
            }
        }

        public string getXmlNodeText(string nodeXPath)
        {
            if (tempxmldoc.SelectSingleNode(nodeXPath) == null)
            {
                strErrMessage = "该节点不存在，取值错误！";
                return "<error>";
            }
            try
            {
                XmlNode xmlnode = tempxmldoc.SelectSingleNode(nodeXPath);
                return xmlnode.InnerText;
            }
            catch (Exception ex)
            {
                strErrMessage = "获取节点属性值错误:" + ex.Message;
                return "";
            }
        }

        public string getXmlNodeText(string ParentNodeXPath, string NodeName, string NodeAttributeName)
        {
            // With an empty NodeName the check is made on ParentNodeXPath alone; this guard sits
            // outside the try, so an XPath that cannot be parsed throws to the caller.
            if (tempxmldoc.SelectSingleNode(NodeName == "" ? ParentNodeXPath : ParentNodeXPath + "/" + NodeName) == null)
            {
                strErrMessage = "该节点不存在，取值错误！";
                return "<error>";
            }
            try
            {
                // An empty parent path with NodeName "cfg" gives the XPath "/cfg"; when that is
                // the document element its attribute is read at once, because the loop below would
                // look for "cfg" among the root's children.
                if (ParentNodeXPath == "")
                {
                    XmlNode root = tempxmldoc.SelectSingleNode(ParentNodeXPath + "/" + NodeName);
                    if (root.OwnerDocument.DocumentElement == root)
                    {
                        // GetAttribute returns "" when the attribute is absent, so "" here does
                        // not tell a missing attribute from an empty one.
                        return ((XmlElement)root).GetAttribute(NodeAttributeName);
                    }
                }
                // With a NodeName this is the parent of the first match, not the first match of
                // ParentNodeXPath, so the child searched for always exists under it.
                XmlNode xmlnode = NodeName == "" ? tempxmldoc.SelectSingleNode(ParentNodeXPath) : tempxmldoc.SelectSingleNode(ParentNodeXPath + "/" + NodeName).ParentNode;
                // With an empty NodeName the attribute is read from the parent itself, whose
                // existence the guard above checks.
                if (NodeName == "" && xmlnode != null && xmlnode is XmlElement)
                {
                    XmlElement xmlele = (XmlElement)xmlnode;
                    return xmlele.GetAttribute(NodeAttributeName);
                }
                // Example: parent "/cfg/db", NodeName "conn", attribute "name" gives the name
                // attribute of the first conn element under the first db that has one.
                XmlNodeList nodexmllist = xmlnode.ChildNodes;
                foreach (XmlNode xmlnodeE in nodexmllist)
                {
                    if (xmlnodeE is XmlElement)
                    {
                        XmlElement nodeele = (XmlElement)xmlnodeE;
                        if (nodeele.Name == NodeName)
                        {
                            return nodeele.GetAttribute(NodeAttributeName);
                        }
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                strErrMessage = "获取节点属性值错误:" + ex.Message;
                return "";
            }
        }
        #endregion

        #region 插入XML文件--节点属性或子节点
        public bool insertXmlNode(string nodeXPath, string nodeValue, InsertModeType InsertMode)
        {
            try
            {
                switch (InsertMode)
                {
                    case InsertModeType.EnableDouble:
                        {
                            // The parent path is everything before the last '/': "/cfg/items/item"
                            // gives "/cfg/items". A path with no '/' makes Remove(-1) throw, and
                            // the outer catch returns false.
                            if (tempxmldoc.SelectSingleNode(nodeXPath.Remove(nodeXPath.LastIndexOf('/'))) != null)
                            {
                                try
                                {
                                    XmlNodeList nodelist = tempxmldoc.SelectNodes(nodeXPath.Remove(nodeXPath.LastIndexOf('/')));
                                    // The new element goes under the last match of the parent
                                    // path, so with two items elements it is added to the second.
                                    XmlNode node = nodelist.Item(nodelist.Count - 1);
                                    // The last segment becomes the element name; a segment with a
                                    // predicate or other non-name characters makes CreateElement
                                    // throw, and the inner catch returns false.
                                    XmlElement newxmlelement = tempxmldoc.CreateElement(nodeXPath.Substring(nodeXPath.LastIndexOf('/') + 1));
                                    newxmlelement.InnerText = nodeValue;
                                    node.AppendChild(newxmlelement);
                                    return true;
                                }
                                catch (Exception ex)
                                {
                                    strErrMessage = ex.Message;
                                    return false;
                                }
                            }
                            // A missing parent leaves the switch, and the shared tail below builds
                            // the path instead.
                            break;
                        }

                    case InsertModeType.SingleNode_Modification:
                        {
                            XmlNode node = tempxmldoc.SelectSingleNode(nodeXPath);
                            if (node != null)
                            {
                                // updateXmlNode finds the node here, so it only sets text and
                                // never calls back into insertXmlNode; the two methods do not
                                // loop.
                                if (updateXmlNode(nodeXPath, nodeValue))
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }

                    case InsertModeType.SingleNode_OutErr:
                        {
                            XmlNode node = tempxmldoc.SelectSingleNode(nodeXPath);
                            if (node != null)
                            {
                                strErrMessage = "已存在节点，添加错误";
                                return false;
                            }
                            break;
                        }
                }

                // Shared tail for all three modes: it is reached only when the mode did not
                // already return, that is, when the target (or, in EnableDouble, its parent) is
                // absent.
                // A leading '/' makes element 0 empty, which is why the loop starts at 1; "/a/b/c"
                // gives ["", "a", "b", "c"], the loop visits "a" and "b", and "c" is the leaf.
                string[] nodename = nodeXPath.Split('/');
                // Levels are created only beneath a node that already exists, so the first segment
                // should name the existing root element.
                int nodenum = nodename.Length;
                //获取要添加的节点名
                string newnodename = nodename[nodenum-1];
                string path = "";
                //把每一层的节点全部枚举出来，如果没有则添加
                for (int i = 1; i < nodenum - 1; i++)
                {
                    path = path + "/" + nodename[i];
                    // Each pass tests one longer prefix, "/a" and then "/a/b", and a missing level
                    // is appended under the prefix before it.
                    XmlNode testnode=tempxmldoc.SelectSingleNode(path);
                    if (testnode == null)
                    {
                        //扩展每一层的节点
                        XmlNode nodelast = tempxmldoc.SelectSingleNode(path.Remove(path.LastIndexOf('/')));
                        XmlElement newxmlelement = tempxmldoc.CreateElement(nodename[i]);
                        //非叶子节点，要设为空
                        newxmlelement.InnerText = "";
                        nodelast.AppendChild(newxmlelement);
                    }
                   

                }
                //添加叶子节点
                XmlNode node_new;
                // After the loop, path is the parent of the leaf, "/a/b" for "/a/b/c"; its first
                // match receives the new element, while EnableDouble uses the last match.
                node_new=tempxmldoc.SelectSingleNode(path);
                XmlElement childelement = tempxmldoc.CreateElement(newnodename);
                if (nodeValue != "")
                {
                    childelement.InnerText = nodeValue;
                }
                else
                {
                    childelement.InnerText = "";
                }
                // AppendChild places the new element after any existing children, including
                // elements with the same name.
                node_new.AppendChild(childelement);
                return true;
            }
            catch (Exception ex)
            {
                //操作过程中出问题了，问题描述赋给strErrMessage的值，提示用户
                strErrMessage = "插入节点错误:" + ex.Message;
                return false;
            }
        }
        //ParentNodeXPath 插入节点的父节点路径
        //NodeName 插入的节点名
        //NodeAttribute 插入节点的属性
        //AttributeValue 插入节点的属性值
        //NodeValue 插入节点的值，父节点要赋空值
        //DoubleMode 设置为1表示，如果不存在该节点，则在完整路径下新建节点，如果存在重名节点，则插入到最后一个节点之后。
        //设置为2表示，如果不存在该节点，则在完整路径下新建节点。如果已有节点，则更新该节点
        //设置为3表示，如果不存在相应节点，则新建，如果已经存在相应节点，则不能新建，报错
        public bool insertXmlNode(string ParentNodeXPath, string NodeName, string NodeAttribute, string AttributeValue, string NodeValue, InsertModeType InsertMode)
        {
            try
            {
                switch (InsertMode)
                {
                    case InsertModeType.EnableDouble:
                        {
                            // Here the parent path is given whole, so no splitting is needed; the
                            // new element goes under the last match, as in the single-path
                            // overload.
                            if (tempxmldoc.SelectSingleNode(ParentNodeXPath) != null)
                            {
                                try
                                {
                                    XmlNodeList nodelist = tempxmldoc.SelectNodes(ParentNodeXPath);
                                    XmlNode node = nodelist.Item(nodelist.Count - 1);
                                    XmlElement newxmlelement = tempxmldoc.CreateElement(NodeName);
                                    //对非叶子节点进行赋值
                                    if (NodeAttribute != "")
                                    {
                                        //如果要插入的节点本身存在的话，则不用添加属性，NodeAttribute为""
                                        newxmlelement.SetAttribute(NodeAttribute, AttributeValue);
                                    }
                                    // Setting InnerText replaces only child nodes, so the
                                    // attribute set just before is kept.
                                    newxmlelement.InnerText = NodeValue;
                                    node.AppendChild(newxmlelement);
                                    return true;
                                }
                                catch (Exception ex)
                                {
                                    strErrMessage = ex.Message;
                                    return false;
                                }
                            }
                            break;
                        }

                    case InsertModeType.SingleNode_Modification:
                        {
                            // The search runs from the document, as updateXmlNode and the insert
                            // below do, so a path finds the same node in every mode.
                            XmlNodeList newnodelist = tempxmldoc.SelectNodes(ParentNodeXPath + "/" + NodeName);
                            int newnum = newnodelist.Count;
                            if (newnum != 0)
                            {
                                // updateXmlNode changes only the first child named NodeName under
                                // the first match of ParentNodeXPath, even when the search above
                                // found several.
                                if (updateXmlNode(ParentNodeXPath, NodeName, NodeAttribute, AttributeValue, NodeValue))
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            // No existing child leads to the shared tail below, which creates the
                            // element.
                            break;
                        }

                    case InsertModeType.SingleNode_OutErr:
                        {
                            XmlNodeList newnodelist = tempxmldoc.SelectNodes(ParentNodeXPath + "/" + NodeName);
                            int newnum = newnodelist.Count;
                            if (newnum != 0)
                            {
                                strErrMessage = "已存在节点，添加错误";
                                return false;
                            }
                            break;
                        }
                }

                //判断是否存在，不存在，则extend所有节点，拼成完整路径，存在则添加新节点

                //先分解ParentNodePath,分别判断父节点是否存在，不存在则添加节点
                string[] nodename = ParentNodeXPath.Split('/');
                // Unlike the single-path overload, every segment belongs to the parent: "/cfg/db"
                // gives ["", "cfg", "db"], and the loop checks "/cfg" and then "/cfg/db".
                int nodenum = nodename.Length;
                string path = "";
                for (int i = 1; i < nodenum; i++)
                {
                    path = path + "/" + nodename[i];
                    XmlNode testnode = tempxmldoc.SelectSingleNode(path);
                    if (testnode == null)
                    {
                        //扩展每一层的节点
                        XmlNode node = tempxmldoc.SelectSingleNode(path.Remove(path.LastIndexOf('/')));
                        XmlElement newxmlelement = tempxmldoc.CreateElement(nodename[i]);
                        //非叶子节点，要赋空值
                        newxmlelement.InnerText = "";
                        node.AppendChild(newxmlelement);
                    }
                }
                //通过路径，确定插入新节点的位置
                XmlNode newxmlnode;
                // After the loop the parent exists; its first match receives the new element.
                newxmlnode = tempxmldoc.SelectSingleNode(ParentNodeXPath);
                XmlElement newxmlelement1 = tempxmldoc.CreateElement(NodeName);
                if (NodeAttribute != "")
                {
                    newxmlelement1.SetAttribute(NodeAttribute, AttributeValue);
                }
                if (NodeValue != "")
                {
                    newxmlelement1.InnerText = NodeValue;
                }
                else
                {
                    newxmlelement1.InnerText = "";
                }
                // The element is appended even when a sibling with the same name exists, since the
                // mode checks above have already run.
                newxmlnode.AppendChild(newxmlelement1);
                return true;
            }
            catch (Exception ex)
            {
                //操作过程中出问题了，问题描述赋给strErrMessage的值，提示用户
                strErrMessage = "插入节点错误:" + ex.Message;
                return false;
            }
        }
        #endregion

        #region 修改XML文件--节点属性

        /// <summary>
        /// A missing node is created through insertXmlNode in SingleNode_OutErr mode, and the
        /// result of that insert is returned.
        /// </summary>
        public bool updateXmlNode(string nodeXPath, string nodeValue)
        {
            try
            {
                // Only the first match is changed, even when the XPath selects several nodes.
                XmlNode xmlnode = tempxmldoc.SelectSingleNode(nodeXPath);
                // A missing node leads to an insert in SingleNode_OutErr mode, which cannot call
                // back into this method, so the two methods never loop.
                if (xmlnode == null)
                {
                    //节点不存在则插入节点
                    return insertXmlNode(nodeXPath, nodeValue, InsertModeType.SingleNode_OutErr);
                }
                else
                {
                    // InnerText replaces all child nodes, so on an element with children its whole
                    // subtree becomes one text node.
                    xmlnode.InnerText = nodeValue;
                }
                return true;
            }
            catch (Exception ex)
            {
                strErrMessage = "更新节点错误：" + ex.Message;
                return false;
            }

        }
        
        /// <summary>
        /// Only the first child named NodeName under the first match of ParentNodeXPath is changed.
        /// If ParentNodeXPath matches nothing, ChildNodes is read on null and the catch returns
        /// false. A missing child is inserted, and the result of that insert is returned.
        /// </summary>
        public bool updateXmlNode(string ParentNodeXPath, string NodeName, string NodeAttribute, string AttributeValue, string NodeValue )
        {
            // Stays false when no child named NodeName is found, and that sends the call to the
            // insert below.
            bool nodeFlag = false;
            try
            {
                 XmlNodeList nodexmllist = tempxmldoc.SelectSingleNode(ParentNodeXPath).ChildNodes;
                 foreach (XmlNode xmlnode in nodexmllist)
                {
                    if (xmlnode is XmlElement)
                    {
                        XmlElement nodeele = (XmlElement)xmlnode;
                        if (nodeele.Name == NodeName)
                        {
                            //不为空者，修改节点属性   
                            if (NodeAttribute != "")
                            {
                                nodeele.SetAttribute(NodeAttribute, AttributeValue);
                            }
                            // This replaces all children of the element, not only its text, while
                            // its attributes remain.
                            nodeele.InnerText = NodeValue;
                            nodeFlag = true;
                            // Leaving after the first match means later siblings with the same
                            // name keep their old values.
                            break;
                        }
                    }
                }
                //节点不存在则插入节点
                if (!nodeFlag)
                    return insertXmlNode(ParentNodeXPath, NodeName, NodeAttribute, AttributeValue, NodeValue, InsertModeType.SingleNode_OutErr);
                // Reached only when a matching child was found and changed.
                return true;
            }
            catch (Exception ex)
            {
                strErrMessage = "OprXml.updateXmlNode 更新节点错误" + ex.Message;
                return false;
            }

        }

        #endregion

        #region 删除XML节点
        public bool deleteXmlNode(string ParentNodeXPath, string NodeName, string NodeAttribute)
        {
            try
            {
                //第三个参数为“”时，动作是删除子节点，否则为删除节点属性
                if (tempxmldoc.SelectSingleNode(ParentNodeXPath + "/" + NodeName) == null)
                {
                    strErrMessage = "不存在此节点!请勿重复删除";
                    return false;
                }
                // As in getXmlNodeText, the parent of the first match is searched, and only its
                // first child named NodeName is changed.
                XmlNodeList nodexmllist = tempxmldoc.SelectSingleNode(ParentNodeXPath + "/" + NodeName).ParentNode.ChildNodes;
                foreach (XmlNode xmlnode in nodexmllist)
                {
                    if (xmlnode is XmlElement)
                    {
                        XmlElement nodeele = (XmlElement)xmlnode;
                        if (nodeele.Name == NodeName)
                        {
                            //不为空者，删除节点      属性    
                            if (NodeAttribute != "")
                            {
                                // Removing an attribute that the element lacks changes nothing,
                                // and the method still returns true.
                                nodeele.RemoveAttribute(NodeAttribute);
                            }
                            else
                            {
                                // RemoveAll clears the attributes and all children but leaves the
                                // element itself, so an empty NodeName element stays in its
                                // parent.
                                nodeele.RemoveAll();
                            }
                            break;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                strErrMessage = "删除节点的属性或子节点错误：" + ex.Message;
                return false;
            }
        }

        public bool deleteXmlNode(string ParentNodeXPath, string NodeName)
        {
            try
            {
                if (tempxmldoc.SelectSingleNode(ParentNodeXPath + "/" + NodeName) == null)
                {
                    strErrMessage = "不存在此节点!请勿重复删除";
                    return false;
                }
                XmlNode parentNode = tempxmldoc.SelectSingleNode(ParentNodeXPath + "/" + NodeName).ParentNode;
                XmlNodeList childList = parentNode.ChildNodes;
                // ChildNodes is live and shrinks when a child is removed, so the loop stops at
                // once after the removal instead of going on with shifted indexes.
                for (int i = 0; i < childList.Count; i++)
                {
                    if (childList.Item(i) is XmlElement)
                    {
                        XmlElement xe = (XmlElement)childList.Item(i);
                        if (xe.Name == NodeName)
                        {
                            parentNode.RemoveChild(xe);
                            break;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                strErrMessage = "删除节点错误：" + ex.Message;
                return false;
            }
        }

        public bool deleteXmlNode(string nodeXPath)
        {
            try
            {
                // Unlike the two-argument overload, the XPath is used whole, so predicates such as
                // "/cfg/item[2]" pick which node goes.
                if (tempxmldoc.SelectSingleNode(nodeXPath) == null)
                {
                    strErrMessage = "不存在此节点!请勿重复删除";
                    return false;
                }
                // The node that the XPath selects, predicates included, is removed from its parent.
                XmlNode xmlnode = tempxmldoc.SelectSingleNode(nodeXPath);
                // An attribute has no parent node, so an attribute XPath throws here and the catch
                // returns false; removing the document element leaves the document without a root.
                xmlnode.ParentNode.RemoveChild(xmlnode);
                return true;
            }
            catch (Exception ex)
            {
                strErrMessage = "删除节点错误：" + ex.Message;
                return false;
            }   
        }
        #endregion

        //字符串转换成xml
        public bool StringToXml(string xmlStr)
        {
            // An empty string is refused before parsing, with its own message.
            if (xmlStr != "")
            {
                try
                {
                    // LoadXml replaces the whole current document with the parsed text.
                    tempxmldoc.LoadXml(xmlStr);
                    return true;
                }
                catch (Exception ex)
                {
                    strErrMessage = ex.Message;
                    return false;
                }
            }
            else
            {
                strErrMessage = "xml字符串为空！";
                return false;
            }
        }

        //导出xml字符串
        public string XmlToString()
        {
            string xml;
            // The document is null only after Destructor.
            if (tempxmldoc != null)
            {
                try
                {
                    tempxmldoc.PreserveWhitespace = true;
                    xml = tempxmldoc.OuterXml;
                    // The same text is kept in tempXmlString so that tmpXmlStr returns it later.
                    tempXmlString = tempxmldoc.OuterXml;
                    return xml;
                }
                catch (Exception ex)
                {
                    strErrMessage = "转字符串错误:" + ex.Message;
                    return "";

                }
            }
            else
            {
                strErrMessage = "xmlDocument对象为空";
                return "";
            }
        }

        /// <summary>
        /// Saves whatever document is passed, which need not be this instance's own; passing
        /// pubXmlDoc saves the working document.
        /// </summary>
        public bool ExportXml(XmlDocument xmlDoc, string fileName)
        {
            if (xmlDoc != null)
            {
                try
                {
                    xmlDoc.Save(fileName);
                    // The file name is recorded only after Save succeeds, so a failed save leaves
                    // pvFileNameXPath unchanged.
                    filenamexpath = fileName;
                    return true;
                }
                catch (Exception ex)
                {
                    strErrMessage = "导入xml文件错误：" + ex.Message;
                    return false;
                }
            }
            else
            {
                strErrMessage = "xmlDocument对象为空";
                return false;
            }
        }
        //将节点复制到指定的xml文件，这样在合并时省去了extend空节点的函数
        public bool DuplicateNode(XmlDocument sXmlDoc, string nodepath, out XmlDocument DxmlDoc)
        {
            // The out parameter is assigned on every path, and it is null whenever false is
            // returned.
            if (sXmlDoc != null)
            {
                try
                {
                    // An empty path copies the whole document; Clone on a document is a deep copy,
                    // so later edits of either one do not reach the other.
                    if (nodepath == "")
                    {
                        //直接将文档进行拷贝
                        DxmlDoc = (XmlDocument)sXmlDoc.Clone();
                        return true;
                    }
                    else
                    {
                        if (sXmlDoc.SelectSingleNode(nodepath) == null)
                        {
                            strErrMessage = "输入路径不正确，请改正后重试";
                            DxmlDoc = null;
                            return false;
                        }
                        XmlNode xmlnode = sXmlDoc.SelectSingleNode(nodepath);
                        XmlDocument xmldoc = new XmlDocument();
                        // ImportNode with true copies the node and its whole subtree into the new
                        // document; the source document is left unchanged.
                        XmlNode newNode = xmldoc.ImportNode(xmlnode, true);
                        // The copied node becomes the only top-level node of the new document, so
                        // for an element path it is the new root.
                        xmldoc.AppendChild(newNode);
                        DxmlDoc = xmldoc;
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    strErrMessage = "复制节点错误:" + ex.Message;
                    DxmlDoc = null;
                    return false;
                }
            }
            else
            {
                strErrMessage = "待复制的文档节点为空";
                DxmlDoc = null;
                return false;
            }
        }

        public XmlNodeList GetNodeList(string nodePath)
        {
            // There is no try here, so an XPath that cannot be parsed, or a null document after
            // Destructor, throws to the caller.
            XmlNodeList xmllist = tempxmldoc.SelectNodes(nodePath);
                return xmllist;
        }
        /// <summary>
        /// Only the reference is dropped; afterwards ImportXml and createXmlDoc make a new
        /// document, XmlToString and ExportXml report the null through errMessage, and methods that
        /// use the document directly throw.
        /// </summary>
        public void Destructor()
        {
            tempxmldoc = null;
        }
    }

    //xml操作类的接口
    public interface IPubXml
    {
        /// <summary>
        /// Every property is read-only; in OperXml the values change only as a side effect of the
        /// methods.
        /// </summary>
        string tmpXmlStr { get;}
        string pvFileNameXPath { get;}
        XmlDocument pubXmlDoc { get;}
        string errMessage { get;}
        //创建xml文件
        bool createXmlFile(string fileNameXPath, string rootNodeName);
        bool createXmlFile(string FileNameXPath, string RootNodeName, bool isDom);
        //创建xmldocument
        bool createXmlDoc(string rootNodeName);        
        //检索xml文件 获取节点属性和子节点值
        string getXmlNodeText(string ParentNodeXPath, string NodeName, string NodeAttributeName);
        /// <summary>
        /// The overloads of getXmlNodeText differ in how the node is named: parent path plus child
        /// name, one full XPath, or parent path plus name plus attribute.
        /// </summary>
        string getXmlNodeText(string ParentNodeXPath, string NodeName);
        string getXmlNodeText(string nodeXPath);        
        //插入节点 属性或子节点       
        bool insertXmlNode(string ParentNodeXPath, string NodeName, string NodeAttribute, string AttributeValue, string NodeValue, InsertModeType Insertmode);
        /// <summary>
        /// The single-path insert takes the leaf name from the end of the XPath, while the
        /// six-argument form gets the parent path and the name apart.
        /// </summary>
        bool insertXmlNode(string nodeXPath, string nodeValue, InsertModeType InsertMode);       
        //修改xml文件 节点属性或子节点
        bool updateXmlNode(string nodeXPath, string nodeValue);
        bool updateXmlNode(string ParentNodeXPath, string NodeName, string NodeAttribute, string AttributeValue, string NodeValue);
        //删除xml文件节点
        bool deleteXmlNode(string ParentNodeXPath, string NodeName, string NodeAttribute);
        /// <summary>
        /// Removes the element itself, while the three-argument form either removes an attribute or
        /// empties the element.
        /// </summary>
        bool deleteXmlNode(string ParentNodeXPath, string NodeName);
        bool deleteXmlNode(string nodeXPath);
        //字符串转换成xml
        bool StringToXml(string xmlStr);
        //导入xml文件
        bool ImportXml(string fileName);
        //转换成字符串
        string XmlToString();
        //导出xml文件
        bool ExportXml(XmlDocument xmlDoc, string fileName);

        //复制指定节点到指定的xmldocument文件
        bool DuplicateNode(XmlDocument sXmlDoc, string nodepath, out XmlDocument dXmlDoc);
        //取节点列表
        XmlNodeList GetNodeList(string nodePath);
        //析构函数
        void Destructor();
    }
    //哈希表处理有关的内容
    interface IPubhash
    {
        /// <summary>
        /// Declared without an access modifier, so this interface is internal to its assembly.
        /// </summary>
        int GetId(string S);
        string Strtemp { get; }
        int GetValue(string S);
    }
}
