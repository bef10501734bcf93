/*
 * Implements ITextButton by storing the label atom and the click callback, which never change
 * afterwards.
 */
using DraneTro.Async;
using System;

namespace DraneTro.Arch.View.Primitives {
    public class TextButton : ITextButton {
        public TextButton(IAtom<string> text, Action onClick) {
            this.text = text;
            this.onClick = onClick;
        }

        public IAtom<string> text { get; }
        public Action onClick { get; }
    }
}
