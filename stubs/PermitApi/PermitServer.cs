// Stand-in for the permit web service: answers GetPermitValidation from a file of permit control numbers, one a line.
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

namespace PermitApi
{
    public static class PermitServer
    {
        public static void Main(string[] args) => Start(args[0], args[1]).WaitForShutdown();

        public static WebApplication Start(string url, string permitsFile)
        {
            var permits = File.ReadAllLines(permitsFile);
            var app = WebApplication.Create();
            app.Urls.Add(url);
            app.MapGet("/api/values/GetPermitValidation/", (string smf_control_no) =>
                Results.Json(System.Array.IndexOf(permits, smf_control_no) >= 0 ? "OK" : $"Permit {smf_control_no} not found"));
            app.Start();
            return app;
        }
    }
}
