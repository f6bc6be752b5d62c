// Runs each of the library's jobs on the text given on the command line.
using System;
using DictationWinForms;

namespace HelperExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Arguments are joined with single spaces into one text, however the shell split them.
            string text = string.Join(" ", args);
            // Kept in a variable so the same id feeds the queue lookup below.
            string accountId = Helper.getAccountGUID(text);
            Console.WriteLine("capitalizeGenerics: " + Helper.capitalizeGenerics(text));
            Console.WriteLine("extractPhoneNumber: " + Helper.extractPhoneNumber(text));
            Console.WriteLine("getAccountGUID: " + accountId);
            Console.WriteLine("getTextTransferMethod: " + Helper.getTextTransferMethod());
            // Result blocks the synchronous Main until the async lookup finishes.
            Console.WriteLine("getQueueNameFromAccountIdAsync: " + Helper.getQueueNameFromAccountIdAsync(accountId).Result);
            Console.WriteLine("RegKey: " + Helper.RegKey.Name);
        }
    }
}
