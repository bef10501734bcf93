/*
 * Button model made of observable label text and a click callback.
 */
using DraneTro.Async;
using System;

namespace DraneTro.Arch.View.Primitives {
    public interface ITextButton {
        IAtom<string> text { get; }
        Action onClick { get; }
    }
}
