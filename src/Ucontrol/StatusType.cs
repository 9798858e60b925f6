/*
 * Progress states for list items and the file kinds the converter tells apart.
 */
namespace PDFConvert.WinForm.Ucontrol
{
    public enum StatusType { Ready, Start, Pause, Done, Error }

    public enum FileTypeDefine { UnKnow, PDF, WORD, Excel, PPT, TXT, Image, HTML, EPUB, MOBI }
}
