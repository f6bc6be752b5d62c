using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Configuration.Internal;
using System.Windows.Forms;
using DictationWinForms.Properties;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text.Json;
using Azure.Messaging.ServiceBus;

namespace DictationWinForms
{
    public partial class Helper
    {
        public const String REGISTRY_PATH = @"SOFTWARE\ixroLio\Dictation";

        // Dictionary of regexes for words that we want to not only capitalize, but replace
        public static readonly Dictionary<Regex, string> replacementMeds = new Dictionary<Regex, string>()
        {
            { new Regex(@"\badvair\b",       RegexOptions.IgnoreCase), "Advair" },
            { new Regex(@"\bsymbicort\b",    RegexOptions.IgnoreCase), "Symbicort" },
            { new Regex(@"\bbreo\b",         RegexOptions.IgnoreCase), "Breo" },
            { new Regex(@"\bviolease\b",     RegexOptions.IgnoreCase), "Violease" },
            { new Regex(@"\bviolet\b",       RegexOptions.IgnoreCase), "Violease" },
            { new Regex(@"\bvovlease\b",     RegexOptions.IgnoreCase), "Violease" },
            { new Regex(@"\bviolence\b",     RegexOptions.IgnoreCase), "Violease" },
            { new Regex(@"\bviolence's\b",   RegexOptions.IgnoreCase), "Violease's" },
            { new Regex(@"\bviolins\b",      RegexOptions.IgnoreCase), "Violease" },
            { new Regex(@"\bvovlease\b",     RegexOptions.IgnoreCase), "Violease" },
            { new Regex(@"\bhollins\b",      RegexOptions.IgnoreCase), "Hollands" },
            { new Regex(@"\bdelikates\b",    RegexOptions.IgnoreCase), "Delicates" },
            { new Regex(@"\bdelicacies\b",   RegexOptions.IgnoreCase), "Delicates" },
            { new Regex(@"\bdelicacy's\b",   RegexOptions.IgnoreCase), "Delicates" },
            { new Regex(@"\btresiba\b",      RegexOptions.IgnoreCase), "Tressiba" },
            { new Regex(@"\bnavaris\b",      RegexOptions.IgnoreCase), "Nabilus" },
            { new Regex(@"\bentress\b",      RegexOptions.IgnoreCase), "Entresto" },
            { new Regex(@"\bers\b",          RegexOptions.IgnoreCase), "ERS" },
            { new Regex(@"\bsaba\b",         RegexOptions.IgnoreCase), "SABA" },
        };

        // return reference to the WinForms app's settings key in the Windows registry
        public static RegistryKey RegKey
        {
            get
            {
                // find or create the subkey for the app
                return Registry.CurrentUser.CreateSubKey(REGISTRY_PATH);
            }
        }

        // Given a phone string, extract its known phone number pattern
        public static string extractPhoneNumber(string phone)
        {
            string pattern = @"\(?\d{3}\)?[-\.]? *\d{3}[-\.]? *[-\.]?\d{4}";
            Regex rg = new Regex(pattern, RegexOptions.IgnoreCase);

            // Match string by the Regex
            Match matchedPhone = rg.Match(phone);

            // Extract phone numbers from email strings (for compatibility with prior versions)
            if (matchedPhone.Success) {
                String extracted = matchedPhone.Groups[0].Value;
                // Only the first match is used. "(555) 123-4567" or "555.123.4567" both become
                // "5551234567".
                return Regex.Replace(extracted, @"[^\d]", "");
            }

            // A null input never gets here, because Regex.Match throws ArgumentNullException
            // first.
            return null;
        }

        // Extracts a phone number from the given value, stores it as AccountPhoneNumber and returns the stored value
        public static string getAccountGUID(string emailPhone)
        {
            string thePhone = extractPhoneNumber(emailPhone);
            if (!string.IsNullOrEmpty(thePhone))
            {
                Settings.Default.AccountPhoneNumber = thePhone;
                Settings.Default.Save();
            }
            // When no number is found, the previously saved value is returned unchanged, or the
            // setting's default if none was ever saved.
            return Settings.Default.AccountPhoneNumber;
        }

        // Returns TextTransferMethod enum value from user settings
        public static TextTransferMethod getTextTransferMethod()
        {
            TextTransferMethod method = TextTransferMethod.None;

            try
            {
                // Parse the string value as an enum at runtime
                method = (TextTransferMethod)Enum.Parse(typeof(TextTransferMethod), Settings.Default.TextTransferMethod);
            } catch
            {
            }

            return method;
        }

        // Given an account GUID, ask the back end for its queue name and return the result
        public static async Task<string> getQueueNameFromAccountIdAsync(string acctId)
        {
            // We'll call this back end API endpoint
            string verifyIdEndpoint = Settings.Default.VerifyIdEndpoint;

            // Build the HTTP request and POST
            using HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            StringContent data = new StringContent(JsonSerializer.Serialize(new
            {
                dictatorEmail = acctId,
            }));
            // This replaces StringContent's default text/plain content type.
            data.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            using HttpResponseMessage response = await client.PostAsync(verifyIdEndpoint, data);

            // Parse the response body and return the queue name, or null when the back end answers with an error or no body
            string respText = await response.Content.ReadAsStringAsync();
            // PostAsync doesn't throw on HTTP error codes, so those come back here as null.
            // Network failures and malformed JSON in Deserialize still throw to the caller.
            if (!response.IsSuccessStatusCode || string.IsNullOrEmpty(respText))
            {
                return null;
            }
            VerifyIdResponse respObj = JsonSerializer.Deserialize<VerifyIdResponse>(respText);
            // A body of literal "null" deserializes to null, and ?. turns that into a null queue
            // name.
            return respObj?.queue;
        }


        // Ensure that generic names that we know get autocapitalized and replaced
        public static string capitalizeGenerics(string text)
        {
            // Replacement entries run before generics, so a generic pattern can still rewrite text
            // a replacement produced.
            foreach (var meds in new[] { replacementMeds, genericMeds })
            foreach (var med in meds)
            {
                // Each pattern is case-insensitive and bounded by \b, so "ADVAIR," becomes
                // "Advair," but "advairs" is left alone. An apostrophe counts as a boundary, so
                // "violence's" ends up "Violease's" whichever entry runs first.
                text = med.Key.Replace(text, med.Value);
            }

            return text;
        }

    }
}
