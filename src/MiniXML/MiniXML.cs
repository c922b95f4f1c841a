/*
 * A small in-memory XML tree of text and element nodes, with a serializer that turns elements back
 * into indented markup. Each node is linked to its parent at construction. When a parent is given,
 * the node appends itself to the parent's Children list, so a tree is built by a sequence of
 * constructor calls from the root down. Elements keep a name in value, a child list and a string
 * attribute dictionary. Text nodes keep only their string and take no part in serialization.
 */
using System;
using System.Collections.Generic;

namespace MiniXML {
    [Serializable]
    public struct XMLAttribute {
        public string name;
        public string value;

        public XMLAttribute(string name) : this(name, string.Empty) { }
        public XMLAttribute(string name, string value) {
            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// Only the value is returned; the name does not appear.
        /// </summary>
        public override string ToString() {
            return value;
        }
    }

    public abstract class XMLNode {
        public abstract string value { get; set; }
        public abstract XMLNodeType type { get; }

        public abstract XMLNode Parent { get; }

        public abstract List<XMLNode> Children { get; set; }

        public abstract Dictionary<string, string> Attributes { get; set; }

        internal abstract void ToXMLString(ref string output, int depth = 0);
    }

    [Serializable]
    public class XMLText : XMLNode {
        protected string valueString;

        protected XMLNode parentNode;

        /// <summary>
        /// A parent that is itself a text node has null Children, so passing one here throws
        /// NullReferenceException.
        /// </summary>
        public XMLText (string text, XMLNode parent) {
            this.valueString = text;

            this.parentNode = parent;
            if(parent != null)
                parent.Children.Add(this);
        }

        public override string value {
            get {
                return valueString;
            }
            set {
                valueString = value;
            }
        }

        public override XMLNodeType type {
            get {
                return XMLNodeType.Text;
            }
        }

        public override XMLNode Parent {
            get {
                return parentNode;
            }
        }

        /// <summary>
        /// Text nodes never hold children or attributes: the getters return null and assignments
        /// are dropped, so code walking a tree must check for null.
        /// </summary>
        public override List<XMLNode> Children {
            get {
                return null;
            }
            set {
                //Discarded
            }
        }

        public override Dictionary<string, string> Attributes {
            get {
                return null;
            }
            set {
                //Discarded
            }
        }

        public override string ToString() {
            return valueString;
        }

        /// <summary>
        /// Writes nothing, so text inside an element is left out of the serialized output.
        /// </summary>
        internal override void ToXMLString(ref string output, int depth = 0) {
            //Discarded entirely.
        }
    }

    [Serializable]
    public class XMLElement : XMLNode {
        protected string valueString;

        protected XMLNode parentNode;

        protected List<XMLNode> childList;
        protected Dictionary<string, string> attributeList;

        public XMLElement (string name, XMLNode parent) : this (name, parent, new List<XMLNode>(), new Dictionary<string, string>()) { }
        public XMLElement (string name, XMLNode parent, List<XMLNode> children) : this(name, parent, children, new Dictionary<string, string>()) { }
        /// <summary>
        /// The list and dictionary are stored as given, not copied, so later changes made by the
        /// caller show up in this element.
        /// </summary>
        public XMLElement (string name, XMLNode parent, List<XMLNode> children, Dictionary<string, string> attributes) {
            this.valueString = name;

            this.parentNode = parent;

            this.childList = children;
            this.attributeList = attributes;

            if (parent != null)
                parent.Children.Add(this);
        }

        public override string value {
            get {
                return valueString;
            }
            set {
                valueString = value;
            }
        }

        public override XMLNodeType type {
            get {
                return XMLNodeType.Element;
            }
        }

        public override XMLNode Parent {
            get {
                return parentNode;
            }
        }

        public override List<XMLNode> Children {
            get {
                return childList;
            }
            set {
                childList = value;
            }
        }

        public override Dictionary<string, string> Attributes {
            get {
                return attributeList;
            }
            set {
                attributeList = value;
            }
        }

        //Self-Closing...
        public string ToXMLString(bool recursive = false) {
            // Without recursion only the bare tag <name/> is produced, with no attributes or
            // children. With recursion the full subtree is written, starting at depth 0.
            string output = string.Empty;

            if (recursive) {
                ToXMLString(ref output, 0);
            } else {
                output = "<" + valueString + "/>";
            }

            return output;
        }

        /// <summary>
        /// Indents with one tab per depth level and writes attributes in the dictionary's
        /// enumeration order, escaping their values with SecurityElement.Escape. For example,
        /// element a at depth 0 with attribute x = "1&lt;2" and one child element b gives &lt;a
        /// x="1&amp;lt;2"&gt;, then a tab-indented &lt;b /&gt;, then &lt;/a&gt;, each on its own
        /// line.
        /// </summary>
        internal override void ToXMLString(ref string output, int depth = 0) {
            string tabString = string.Empty;
            int childCount = childList.Count;

            for (int i = 0; i < depth; i++)
                tabString += "\t";

            if (type != XMLNodeType.Element) {
                //This is text, plain text has no XML element, not even self-closing...
                output += tabString + valueString + "\n";
            } else {

                output += tabString + "<" + valueString;

                //Append the attributes...
                foreach (var s in attributeList) {
                    output += " " + s.Key + "=\"" + System.Security.SecurityElement.Escape(s.Value) + "\"";
                }

                //Do we have any children?
                if (childCount > 0) {
                    //A regular element with children...
                    output += ">\n";

                    //Spit out the children...
                    for (int i = 0; i < childCount; i++) {
                        // Each child writes itself one level deeper. Text children add nothing, so
                        // an element holding only text still gets an open and a close tag with
                        // nothing between them.
                        childList[i].ToXMLString(ref output, depth + 1);
                    }

                    //Output the end tag...
                    output += tabString + "</" + valueString + ">\n";
                } else {
                    //A self closing element
                    output += " />\n";
                }
            }
        }
    }
}
