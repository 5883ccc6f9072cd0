// Stands in for BestHTTP's HTTPFieldData: a form field's name and text.
namespace BestHTTP.Forms
{
    public class HTTPFieldData
    {
        public string Name { get; set; }
        public string Text { get; set; }
    }
}
