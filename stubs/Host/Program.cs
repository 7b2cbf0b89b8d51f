// Example program that plays the POS host for the plugin, over the in-memory stand-in host of
// stubs/Resto.Front.Api. It is not the POS program: it does the host's part and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Resto.Front.Api.HelmacWeightPlugin;
using Resto.Front.Api.InMemory;

namespace HelmacWeightHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: Host.exe PRODUCTS.json");
                return 2;
            }

            Console.OutputEncoding = new UTF8Encoding(false);
            var host = new InMemoryHost();
            host.Log.Echo = Console.Error.WriteLine;
            host.ViewManager.Echo = (title, text) => Console.WriteLine($"[{title}] {text}");
            host.SetProducts(ReadProducts(args[0]));
            var plugin = new WeightPlugin();

            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
            {
                var command = line.Split(new[] { ' ' }, 2);
                var argument = command.Length > 1 ? command[1] : string.Empty;
                try
                {
                    switch (command[0])
                    {
                        case "buttons":
                            for (var i = 0; i < host.Buttons.Count; i++)
                            {
                                Console.WriteLine($"{i + 1}. {host.Buttons[i].Caption}");
                            }
                            break;
                        case "press":
                            host.PressButton(int.Parse(argument) - 1);
                            break;
                        case "swipe":
                            host.SwipeCard(argument);
                            break;
                        case "order":
                            foreach (var item in host.Order.Guest.Items)
                            {
                                Console.WriteLine($"{item.Product.Name}, {item.Amount}, {item.Price}");
                            }
                            break;
                        case "products":
                            host.SetProducts(ReadProducts(argument));
                            break;
                        default:
                            Console.WriteLine($"Unknown command: {line}");
                            break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            plugin.Dispose();
            return 0;
        }

        /// <summary>
        /// Reads a JSON array of products; each gets a new Id.
        /// </summary>
        private static List<Product> ReadProducts(string path) =>
            JsonConvert.DeserializeObject<List<Product>>(File.ReadAllText(path));
    }
}
