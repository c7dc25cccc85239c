// Stand-in for the app's mobile-apps web service: its mail sending. Nothing goes over the
// network; each mail is written as a text file into the outbox folder and printed to the console.
using System.Text;

namespace SELROZA.BendCalc.BackendService
{
    public class Outbox
    {
        private readonly string folder;
        private int count;

        public Outbox(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        public string Folder => folder;

        public void Send(string to, string subject, string body)
        {
            var now = DateTime.UtcNow;
            var text = $"To: {to}\nSubject: {subject}\nDate: {now:yyyy-MM-dd HH:mm:ss} UTC\n\n{body}\n";
            var safeTo = new string(to.Select(c => char.IsLetterOrDigit(c) || c == '.' || c == '@' || c == '-' ? c : '_').ToArray());
            var file = Path.Combine(folder, $"{now:yyyyMMdd-HHmmss}-{Interlocked.Increment(ref count):D4}-{safeTo}.txt");
            File.WriteAllText(file, text, Encoding.UTF8);
            Console.WriteLine($"----- mail written to {file} -----\n{text}----- end of mail -----");
        }
    }
}
