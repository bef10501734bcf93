/*
 * Substitutes <name> placeholders in a line, using an args array of alternating names and values.
 * The line is scanned left to right, and text between matches is copied into one shared
 * StringBuilder.
 */
using System.Text;

namespace DraneTro.Localization {
    public static class StringUtils {
        public static string Replace(string line, object[] args) {
            if(string.IsNullOrEmpty(line))
                return string.Empty;

            if(args.Length == 0)
                return line;

            builder.Length = 0;

            string argName;
            int lineLength = line.Length;
            int start = 0;
            for(int shift; start < lineLength; ) {
                shift = line.IndexOf('<', start);
                if(shift == -1) {
                    break;
                }

                builder.Append(line, start, shift - start);

                bool replaced = false;
                // Even slots are names and odd slots are values; a slot that is not a string is
                // skipped, and the first name that fits wins. For example, "Hi <n>!" with {"n", 5}
                // finds '<' at 3, matches 'n' with '>' at 5, and yields "Hi 5!".
                for(int i = 0; i < args.Length; i += 2) {
                    argName = args[i] as string;
                    if(argName != null) {
                        int end = shift + argName.Length + 1;
                        if(end < lineLength && line[end] == '>' && string.Compare(line, shift + 1, argName, 0, argName.Length) == 0) {
                            builder.Append(args[i + 1]);
                            start = end + 1;
                            replaced = true;
                            break;
                        }
                    }
                }

                // An unmatched '<' is copied literally and scanning resumes just after it, so
                // "<x>" with no arg named x stays as written.
                if(!replaced) {
                    builder.Append('<');
                    start = shift + 1;
                }
            }

            if(start < line.Length)
                builder.Append(line, start, line.Length - start);

            return builder.ToString();
        }

        /// <summary>
        /// Cleared at the start of each call and reused, so every call builds its result in this
        /// one buffer.
        /// </summary>
        static StringBuilder builder = new StringBuilder();
    }
}
