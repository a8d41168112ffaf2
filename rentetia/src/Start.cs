using rentetia.models;
using System;
using System.Linq;

using rentetia.Migrations;
using rentetia.utils;
using System.Data.Entity.Validation;

namespace rentetia
{
    class Start
    {
        // http://msdn.microsoft.com/en-gb/data/jj193542
        // http://csharp-tutorials.com/c-sharp/code-first/configure-table-to-column-mappings-code-first/
        static void Main()
        {
            Console.WriteLine("Hello World!");
            Console.WriteLine("Press any key to exit.");
            // The first key press only gates the start; the schema update and listing run after
            // it, and the last ReadKey waits again before exit.
            Console.ReadKey();
            AutomaticUpdater.updateDatabase();

            // The context is disposed after the loop, so the query must be fully enumerated inside
            // this block.
            using (var context = new DocumentContext())
            {
                foreach (Document item in context.Documents)
                {
                    Console.WriteLine(item.Name);
                }
            }

            Console.ReadKey();
        }
    }

}
