using System;
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary;

namespace FrogExtractorLibrary.CommandLine
{
    /// <summary>
    /// Switches keyed by name without the dash. Lookup is case-sensitive, so "-h" and "-H" are
    /// different switches.
    /// </summary>
    public class Arguments
    {
        #region Fields (1) 

        private Dictionary<string, Argument> items;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Constructor
        /// </summary>
        public Arguments()
        {
            items = new Dictionary<string, Argument>();
        }

        #endregion Constructors 

        #region Indexers (1) 

        /// <summary>
        /// index to return values of
        /// </summary>
        /// <param name="name">name of argument</param>
        /// <returns>Argument</returns>
        public Argument this[string name]
        {
            // Throws KeyNotFoundException for an absent name, so check with Has first.
            get { return (items[name]); }
        }

        #endregion Indexers 

        #region Properties (2) 

        /// <summary>
        /// Boolean result of emptiness
        /// </summary>
        public bool Empty
        {
            get { return (items.Count == 0); }
        }

        /// <summary>
        /// Count of items
        /// </summary>
        public int Count
        {
            get { return items.Count; }
        }

        #endregion Properties 

        #region Methods (7) 

        // Public Methods (5) 

        /// <summary>
        /// Add an argument
        /// </summary>
        /// <param name="argument">argument object</param>
        public void Add(Argument argument)
        {
            // Dictionary.Add throws ArgumentException on a duplicate name, so repeating a switch
            // such as "-A -A" fails the parse.
            items.Add(argument.Name, argument);
        }

        /// <summary>
        /// Has it got an item?
        /// </summary>
        /// <param name="name">name of item</param>
        /// <returns>true/false</returns>
        public bool Has(string name)
        {
            return items.ContainsKey(name);
        }

        /// <summary>
        /// Parse a list of arguments (make 'em usable)
        /// </summary>
        /// <param name="args">arguments</param>
        /// <returns>string array of processed args</returns>
        public static Arguments Parse(string[] args)
        {
            // dash 
            string dash = "-";

            // A token starts a switch when it begins with a dash. Any later non-dash token
            // overwrites that switch's parameter, so "-P a b" keeps "b". Tokens before the first
            // switch are dropped.
            Arguments arguments = new Arguments();
            // name
            Argument arg = null;

            // go through each argument
            foreach (string str in args)
            {
                // starts with a dash? NEW arg
                if (str.StartsWith(dash))
                {
                    // add new ARG to Arguments collection
                    arg = new Argument(str.Substring(dash.Length));
                    // A bare "-" gives a switch with an empty name.
                    arguments.Add(arg);
                }
                else if (arg != null)
                {
                    // was it passed as param to previous?
                    arg.Parameter = str;
                }
            }

            // An empty args array gives an empty collection, which Tool.Run treats as a request
            // for help.
            return (arguments);
        } // Parse
        
        /// <summary>
        /// Parse a string of arguments (make 'em usable)
        /// </summary>
        /// <param name="command_line">command_line</param>
        /// <returns>string array of processed args</returns>
        public static Arguments ParseString(string command_line)
        {
            // split on dash, do not want to get rid of the ones inside the strings
            string[] pieces = command_line.Split(new string[]{" -"},StringSplitOptions.RemoveEmptyEntries);
            // store args
            List<string> args = new List<string>();

            // we need to strip out the quotes
            string tmp = string.Empty;

            // go through the split args
            for (int i = 1; i < pieces.Length; ++i)
            {
                // restore dash since we killed it with the split
                tmp = "-" + pieces[i];

                // split on first space
                foreach (string str in tmp.Split(new char[] { ' ' }, 2))
                {
                    // get this bit
                    tmp = str.Trim();

                    // remove the quotes
                    if (tmp.Length >= 2 && tmp[0] == '"' && tmp[tmp.Length - 1] == '"')
                    {
                        tmp = tmp.Remove(0, 1);
                        tmp = tmp.Remove(tmp.Length - 1);
                    }

                    // add it
                    args.Add(tmp);
                }
            }

            // Splitting on " -" drops the first piece, so the command line must begin with the
            // program name, or some other text, before the first switch. Each piece splits on its
            // first space into a name and a value, and one pair of surrounding quotes is removed,
            // so "-L \"a b.dll\"" gives L = a b.dll. A dash that follows a space inside quotes
            // still starts a new piece.
            return (Parse(args.ToArray()));
        }

        #endregion Methods 

    } // Arguments
}  // namespace
