using System;
using System.Collections.Generic;
using System.Linq;
using IAis7Connect;
using System.Threading.Tasks;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Security.Principal;
using AisRCon.Properties;

namespace AisRCon
{
    class Program
    {
        enum server
        {
            AisIsso = 1,
            ABDM = 2
        }

        //Буфер текста
        static List<string> buffer = new List<string>();
        static string[] servers = { "АИС ИССО-Н", "АБДМ" };

        private static void printList(List<Tuple<long,string>> list)
        {
            if (list.Count > 1)
            {
                for (int i = 0; i < list.Count(); i++)
                {
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.Write("  " + (i + 1).ToString("00") + ". ");
                    Console.ForegroundColor = ConsoleColor.Gray;
                    Console.WriteLine(string.Format("{0} ({1})", list[i].Item2, list[i].Item1));
                }
            }
        }
        static void Main(string[] args)
        {
            //Проверка на консольный режим
            bool consoleMod = args.Any(i => i.ToLower() == "-e");
            
            if (CultureInfo.InstalledUICulture.Name != "ru-RU")
                Console.OutputEncoding = Encoding.UTF8;
            Console.Write(consoleMod? "Enter server address (? for remote.): ": "Enter address: ");
            var address = Console.ReadLine();
            aisRClient rcon;
            if (consoleMod&&(address.StartsWith("?")))
            {
                string[] names = address.Split();
                server serverId = server.AisIsso;
                if(names.Length == 1)
                {
                    int n = 1;
                    foreach (var server in servers)
                    {
                        Console.ForegroundColor = ConsoleColor.Green;
                        Console.Write($"{n++}. ");
                        Console.ResetColor();
                        Console.WriteLine(server ?? "");
                    }
                    Console.Write("Select remote server [1]: ");
                    var selectedServer = Console.ReadLine();
                    serverId = (server)(string.IsNullOrEmpty(selectedServer) ? 1 : int.Parse(selectedServer));
                }
                Console.ForegroundColor = ConsoleColor.Yellow;
                Console.WriteLine("Connecting to remote server...");
                Console.ResetColor();


                List<Tuple<long, string>> connectedList = serverId == server.AisIsso ? aisRClientApi.GetConnected().OrderBy(x=>x.Item2).ToList() : aisRClientABDM.GetConnected().OrderBy(x => x.Item2).ToList();
                var filteredList = connectedList; 
                if (names.Length > 1)
                    filteredList = connectedList.Where(i => i.Item2.ToLower().Contains(names[1].ToLower())).ToList();
                int selectedNo = -1;
                printList(filteredList);
                while(!Enumerable.Range(0, filteredList.Count).Contains(selectedNo - 1))
                {
                    switch (filteredList.Count)
                    {
                        case 0:
                            Console.Write("Server not found, enter filter string: ");
                            var text = Console.ReadLine();
                            filteredList = connectedList.Where(i => i.Item2.ToLower().Contains(text.ToLower())).ToList();
                            printList(filteredList);
                            break;
                        case 1:
                            selectedNo = 1;
                            break;
                        default:
                            Console.Write($"Select server number or enter filter string [1-{filteredList.Count}]: ");
                            text = Console.ReadLine();
                            if (!int.TryParse(text, out selectedNo))
                            {
                                filteredList = connectedList.Where(i => i.Item2.ToLower().Contains(text.ToLower())).ToList();
                                printList(filteredList);
                            }
                            break;
                    }
                }
                var selectedServerPair = filteredList[selectedNo - 1];
                Console.Title += " - "+selectedServerPair.Item2;
                rcon = serverId == server.ABDM ? (aisRClient)new aisRClientABDM(selectedServerPair) : (aisRClient)new aisRClientApi(selectedServerPair);

            }
            else
                rcon = new aisRClientLocally(address);

            rcon.ResponceRecieved += new EventHandler<IEnumerable<string>>((s, message) =>
            {
                string pattern = @"\[[ewsui]\]";
                List<string> messages = new List<string>();
                foreach (var m in message)
                    messages.AddRange(m.Split(new[] { Environment.NewLine }, StringSplitOptions.None));

                foreach (var m in messages.Where(i=>!string.IsNullOrEmpty(i.Replace(Environment.NewLine, ""))))
                {
                    var c = Regex.Match(m, pattern).Value;
                    switch (c)
                    {
                        case "[e]":
                            Console.ForegroundColor = ConsoleColor.Red;
                            break;
                        case "[w]":
                            Console.ForegroundColor = ConsoleColor.Yellow;
                            break;
                        case "[s]":
                            Console.ForegroundColor = ConsoleColor.Green;
                            break;
                        case "[u]":
                        case "[i]":
                            Console.ForegroundColor = ConsoleColor.Gray;
                            break;
                        default:
                            Console.ForegroundColor = ConsoleColor.Gray;
                            break;
                    }



                    Console.WriteLine(m.Replace(Environment.NewLine, ""));
                    Console.ForegroundColor = ConsoleColor.Gray;
                }
            });

            try
            {
                Task.Run(async () =>
                {
                    await rcon.Connect();
                }).Wait();
                DateTime pauseEndTime = DateTime.Now;
                while (!rcon.Connected)
                {
                    if(DateTime.Now - pauseEndTime > TimeSpan.FromMinutes(2))
                    {
                        Console.ForegroundColor = ConsoleColor.Yellow;
                        Console.WriteLine("Connection error...");

                        Console.ForegroundColor = ConsoleColor.Gray;
                        Console.WriteLine("Press enter to exit...");
                        Console.ReadLine();
                        return;
                    }
                    Thread.Sleep(100);
                }
                if (rcon.ConnectState == ConnectState.Error)
                {
                    Console.WriteLine("Press enter to exit...");
                    Console.ReadLine();
                    return;
                }

                while (true)
                {
                    var text = Console.ReadLine();
                    if (text.ToUpper() == "EXIT")
                        break;
                    buffer.Add(text);
                    while (sendCommand(rcon))
                    {
                    }
                }
                rcon.Disconnect();
            }
            catch(Exception ex)
            {
                Console.WriteLine($"an exception occured : {ex.Message}" + $" \n{ex.StackTrace}");
                Console.ReadLine();
            }
        }

        static IEnumerable<string> extractCommands(string buffer, out string remaining)
        {
            List<string> foundCommands = new List<string>();
            StringBuilder sb1 = new StringBuilder();
            bool notSplit = false;
            bool splitFound = false;
            for (int i = 0; i < buffer.Length; i++)
            {
                var ch = buffer[i];
                if (notSplit == false && ch == '\\')
                {
                    notSplit = true;
                    sb1.Append(ch);
                }
                else
                {
                    if (notSplit == false && buffer[i] == ';')
                    {
                        foundCommands.Add(sb1.ToString());
                        sb1.Clear();
                        splitFound = true;
                    }
                    else
                        sb1.Append(ch);

                    notSplit = false;
                }
            }
            remaining = splitFound ? sb1.ToString() : buffer;
            return foundCommands;
        }

        static bool sendCommand(aisRClient client)
        {
            var fullBuffer = string.Join(System.Environment.NewLine, buffer);
            var commands = extractCommands(fullBuffer, out string remaining);
            foreach (var cmd in commands)
            {
                client.SendCommand(cmd.Replace("\\;",";"));
            }
            buffer.Clear();
            buffer.AddRange(remaining.Split(new[] { Environment.NewLine }, StringSplitOptions.None).
                Where(i=>!string.IsNullOrEmpty(i)));
            return commands.Count() > 0;
        }
    }
}
