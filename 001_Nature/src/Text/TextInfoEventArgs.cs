namespace Nature.Text {
    public delegate void TextInfoEventHandler(object sender, TextInfoEventArgs ergs);

    public enum TextInfoType {
        Information,
        Warning,
        Error,
    }
}
