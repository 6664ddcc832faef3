// Stand-in host of the DSM and DMZ web services (DSMSERVICEURL /DSMService.asmx, DMZURL /DMZService.asmx), the
// file share (FileShareSite, GET /FileShare/<tool>/<path>), the upload site (FileUploadSite, multipart POST
// /FileUpload?serverPath=<tool>/<path>) and the installer downloads of install paths.ini (GET /Installers/<file>).
// Usage: dotnet DSMService.dll [--port 8085] [--data <dir>]; an empty or new data folder is filled from seed/.
// POST /Delete?type=Customer&CustomerID=... (or Manufacturer, Model, Device with its keys) deletes on the server side.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SoapCore;

namespace DSMService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = "8085";
            string data = "data";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = args[i + 1];
                else if (args[i] == "--data") data = args[i + 1];
            }
            data = Path.GetFullPath(data);
            if (!Directory.Exists(data) || !Directory.EnumerateFileSystemEntries(data).Any())
                Copy(Path.Combine(AppContext.BaseDirectory, "seed"), data);

            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSoapCore();
            builder.Services.AddHttpContextAccessor();
            builder.Services.AddSingleton(new Store(data));
            builder.Services.AddSingleton<DSMService>();
            WebApplication app = builder.Build();

            foreach (string path in new[] { "/DSMService.asmx", "/DMZService.asmx" })
            {
                ((IApplicationBuilder)app).UseSoapEndpoint<DSMService>(options =>
                {
                    options.Path = path;
                    options.SoapSerializer = SoapSerializer.XmlSerializer;
                    options.EncoderOptions = new[] { new SoapEncoderOptions() };
                    options.GenerateSoapActionWithoutContractName = true;
                    options.CaseInsensitivePath = true;
                });
            }

            string share = Path.Combine(data, "FileShare");
            app.MapGet("/FileShare/{**path}", (string path) => Serve(share, path));
            app.MapGet("/Installers/{**path}", (string path) => Serve(Path.Combine(data, "Installers"), path));
            app.MapPost("/FileUpload", async (HttpRequest request) =>
            {
                IFormCollection form = await request.ReadFormAsync();
                string folder = Inside(share, request.Query["serverPath"]);
                if (folder == null || form.Files.Count == 0)
                    return Results.BadRequest();
                foreach (IFormFile file in form.Files)
                {
                    string target = Inside(folder, Path.GetFileName(file.FileName.Replace('\\', '/')));
                    Directory.CreateDirectory(folder);
                    using (FileStream stream = File.Create(target))
                        await file.CopyToAsync(stream);
                }
                return Results.Ok();
            });
            app.MapPost("/Delete", (HttpRequest request, Store store) =>
                store.Delete(request.Query["type"], key => request.Query[key]) ? Results.Ok() : Results.NotFound());

            app.Run();
        }

        /// <summary>The full path of relative under folder, or null when it leads out of it.</summary>
        static string Inside(string folder, string relative)
        {
            string root = Path.GetFullPath(folder).TrimEnd('/') + "/";
            string full = Path.GetFullPath(Path.Combine(root, (relative ?? "").Replace('\\', '/').TrimStart('/')));
            return full.StartsWith(root, StringComparison.Ordinal) || full + "/" == root ? full : null;
        }

        static IResult Serve(string folder, string path)
        {
            string file = Inside(folder, path);
            return file != null && File.Exists(file) ? Results.File(file, "application/octet-stream") : Results.NotFound();
        }

        /// <summary>Copies the seed; a seed folder named *.zip (a patch) becomes that zip file.</summary>
        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
            {
                string target = Path.Combine(to, Path.GetFileName(folder));
                if (folder.EndsWith(".zip"))
                    ZipFile.CreateFromDirectory(folder, target);
                else
                    Copy(folder, target);
            }
        }
    }
}
