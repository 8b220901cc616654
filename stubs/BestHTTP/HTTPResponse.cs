// Stand-in for Best HTTP (Pro): a response's status and body.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        public HTTPResponse(int statusCode = 0, byte[] data = null)
        {
            StatusCode = statusCode;
            Data = data;
        }

        public int StatusCode { get; private set; }

        public byte[] Data { get; private set; }

        public string DataAsText
        {
            get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
        }
    }
}
