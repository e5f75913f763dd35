// Stands in for the phone: starts the app (PHONE_STORAGE is its storage folder, `phone` by
// default) and shows its screen as text, taking the user's commands from the console.
using System;
using PhoneHost;

string storage = Environment.GetEnvironmentVariable("PHONE_STORAGE") ?? "phone";
Console.WriteLine("Commands: tap N, type N text, pick N index, toggle N, back, sleep, resume, quit");
Phone phone = Phone.Start(storage, true);
string command = "";
while (command != null && command.Trim() != "quit")
{
    int seen = phone.Shown.Count;
    try
    {
        string screen = command == "" ? phone.Screen() : phone.Do(command);
        // The pages passed through on the way (the last one seen is the one on screen now).
        for (int i = seen; i < phone.Shown.Count - 1; i++)
        {
            Console.WriteLine(phone.Shown[i]);
        }
        Console.WriteLine(screen);
    }
    catch (ArgumentException e)
    {
        Console.WriteLine(e.Message);
    }
    catch (Exception e)
    {
        // On the phone this would end the app.
        Console.WriteLine("UNHANDLED: " + e);
    }
    Console.Write("> ");
    command = Console.ReadLine();
}
