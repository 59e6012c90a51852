/*
 * Event data for a text diagnostic: its kind, message and source fragment, set once in the
 * constructor, with a readable line-and-column form.
 */
namespace Nature.Text {
    public class TextInfoEventArgs : System.EventArgs {
        public TextInfoEventArgs(TextInfoType infoType, string message, TextFragment fragment) {
            InfoType = infoType;
            Message = message;
            Fragment = fragment;
        }

        public TextInfoType InfoType { get; private set; }
        public string Message { get; private set; }
        public TextFragment Fragment { get; private set; }

        public override string ToString() {
            // Math.Min clamps the index to the last source position, so a fragment at the end of
            // the text, say Index 10 with Length 10, reports position 9.
            var position = Fragment.Source[System.Math.Min(Fragment.Index, Fragment.Source.Length - 1)];
            return string.Format("{0} at line {1}, column {2}: {3}", InfoType, position.Line, position.Column, Message);
        }
    }

    public delegate void TextInfoEventHandler(object sender, TextInfoEventArgs ergs);

    public enum TextInfoType {
        Information,
        Warning,
        Error,
    }
}
