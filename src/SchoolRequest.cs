using System.Net.Http;
using System.Threading.Tasks;

namespace MySchoolApp
{
    // The admin send pages' request: the school API's reply to a GET, with its quotes cut.
    static class SchoolRequest
    {
        public static async Task<string> GetReplyAsync(string uri)
        {
            HttpClient client = new HttpClient();
            client.MaxResponseContentBufferSize = 256000;
            HttpResponseMessage response = await client.GetAsync(uri);
            response.EnsureSuccessStatusCode();
            string reply = await response.Content.ReadAsStringAsync();
            return reply.Substring(1, reply.Length - 2); // Remove the first and the last double-quote character
        }
    }
}
