namespace MiniXML {
    /// <summary>
    /// Kind of an XMLNode: an element with a name, attributes and children, or a run of text.
    /// </summary>
    public enum XMLNodeType {
        Element,
        Text
    }
}
