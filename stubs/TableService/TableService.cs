// Stands in for the Azure Table service: serves each <Table>.csv of a folder (first line: the
// property names) as an Atom feed on a loopback prefix, such as http://127.0.0.1:10002/devstoreaccount1/.
#region

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;

#endregion

namespace TableService
{
    /// <summary>
    /// Serves each CSV named by the request's last URL segment as one Atom feed of its matching
    /// rows, without the Azure Table service's pages of at most 1000 entities and their
    /// continuation tokens.
    /// </summary>
    public class TableService : IDisposable
    {
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        private static readonly XNamespace Data = "http://schemas.microsoft.com/ado/2007/08/dataservices";
        private static readonly XNamespace Metadata = Data.NamespaceName + "/metadata";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder;

        public TableService(string prefix, string folder)
        {
            _folder = folder;
            _listener.Prefixes.Add(prefix);
            _listener.Start();
        }

        // Usage: TableService.exe prefix folder
        public static void Main(string[] args)
        {
            new TableService(args[0], args[1]).Serve();
        }

        /// <summary>
        /// Answers until disposed; a table with no file answers 404.
        /// </summary>
        public void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                using (var response = context.Response)
                {
                    var file = Path.Combine(_folder, context.Request.Url.Segments.Last().TrimEnd('(', ')') + ".csv");
                    if (!File.Exists(file))
                    {
                        response.StatusCode = 404;
                        continue;
                    }
                    response.ContentType = "application/atom+xml";
                    Feed(File.ReadAllLines(file), context.Request.QueryString["$filter"] ?? "").Save(response.OutputStream);
                }
            }
        }

        /// <summary>
        /// The rows that match every "Name eq 'value'" clause of the filter.
        /// </summary>
        private static XElement Feed(string[] lines, string filter)
        {
            var names = lines[0].Split(',');
            // Every eq clause must hold, even where the filter joins them with or, unlike the
            // Azure Table service.
            var clauses = Regex.Matches(filter, @"(\w+) eq '((?:[^']|'')*)'").Cast<Match>()
                               .Select(m => new {Index = Array.IndexOf(names, m.Groups[1].Value),
                                                 Value = m.Groups[2].Value.Replace("''", "'")}).ToList();
            var rows = lines.Skip(1).Select(line => line.Split(','))
                            .Where(row => clauses.All(c => c.Index >= 0 && row[c.Index] == c.Value));
            return new XElement(Atom + "feed", rows.Select((row, i) => new XElement(Atom + "entry",
                new XElement(Atom + "id", "urn:row:" + i),
                new XElement(Atom + "content", new XAttribute("type", "application/xml"),
                    new XElement(Metadata + "properties", names.Select((name, n) => new XElement(Data + name, row[n])))))));
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
