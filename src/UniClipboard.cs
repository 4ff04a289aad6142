/// <summary>
/// Static clipboard access that forwards reads and writes to UniClipboardHelper.PC.clipBoard.
/// </summary>
public static class UniClipboard
{
    public static string value {
        get {
            return UniClipboardHelper.PC.clipBoard;
        }

        set {
            UniClipboardHelper.PC.clipBoard = value;
        }
    }
}
