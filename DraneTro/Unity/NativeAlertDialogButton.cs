/*
 * The buttons of a native alert dialog: positive, negative and neutral.
 */
namespace DraneTro.Unity {
    public enum NativeAlertDialogButton {
        Positive,
        Negative,
        Neutral
    }
}
