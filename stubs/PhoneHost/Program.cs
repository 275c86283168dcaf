// Stands in for the phone's start: the platform starts the app, shows its first page and then
// delivers touches, typed one command a line on standard input (a piped file is a whole session).
using Microsoft.Maui.Hosting;

namespace PhoneHost;

public static class Program
{
    /// <summary>The app's own start, as the platform calls it.</summary>
    public static MauiApp CreateMauiApp() => galnoVo.Maui.MauiProgram.CreateMauiApp();

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        var phone = Phone.Start();
        Console.WriteLine(phone.Screen());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith('#')) continue;
            if (line == "quit") break;
            Console.WriteLine($"> {line}");
            Console.WriteLine(phone.Do(line));
        }
    }
}
