using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.CommandLine
{
    public class Tool
    {
        #region Fields (3) 

        /// <summary>
        /// Switches keyed by name without the leading dash; Run may swap this for a rebuilt default
        /// set.
        /// </summary>
        private Arguments arguments;
        /// <summary>
        /// Null until Run loads the library; every step after that point calls through it.
        /// </summary>
        private Controller controller;
        /// <summary>
        /// Filled by -A or -S before any log, extract, export or cleanup step reads it.
        /// </summary>
        private School[] schools;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="arguments">Arguments object</param>
        public Tool(Arguments arguments)
        {
            this.arguments = arguments;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="library">Path to library</param>
        /// <param name="arguments">Arguments object</param>
        public Tool(string library, Arguments arguments) : this(arguments)
        {
            // Adds the library path as an L switch. Arguments.Add uses Dictionary.Add, so this
            // throws ArgumentException if the passed set already holds an L switch.
            this.arguments.Add(new Argument("L", library));
        }
        #endregion Constructors 

        #region Methods (2) 

        // Public Methods (1) 

        /// <summary>
        /// Run commands passed to the command line tool
        /// </summary>
        public void Run()
        {
            // go to help?
            if (arguments.Empty || arguments.Has("H"))
            {
                // An empty set or -H shows help and ends the run before any library is loaded; -H
                // wins even when other switches are present.
                ShowHelp();
                return;
            }

            if (arguments.Has("L"))
            {
                // go to help if no library parameter provided
                if (String.IsNullOrEmpty((arguments["L"].Parameter)))
                {
                    // A bare -L with no following value leaves Parameter null, so help is shown
                    // instead of trying to load a library.
                    ShowHelp();
                    return;
                }

                // LoadFile requires an absolute path, so a relative path typed on the command line
                // is first resolved against the current directory.
                Assembly assembly = Assembly.LoadFile(Path.GetFullPath(arguments["L"].Parameter));

                // extract class name
                string class_name = Path.GetFileNameWithoutExtension(arguments["L"].Parameter) + ".Controller";

                // get instance of controller class
                Type type = assembly.GetType(class_name, true);

                // GetType with true throws when the class is missing. The type is expected to be
                // "<file name minus extension>.Controller", so "lib\Foo.dll" looks for
                // "Foo.Controller". This assumes a file name that matches the namespace.
                if (!type.IsSubclassOf(typeof(Controller)))
                {
                    // IsSubclassOf is false for Controller itself, so the type must derive from
                    // it; anything else ends the run.
                    Console.WriteLine("Not correct class.");
                    return;
                }

                // The property is read with a null target, so it must be static; if no public
                // property named Instance exists, GetProperty returns null and the next line
                // throws.
                PropertyInfo propertyInfo = type.GetProperty("Instance");
                controller = (Controller)propertyInfo.GetValue(null, null);
            }
            else
            {
                Console.WriteLine("No library switch provided (-L).");
                return;
            }

            // do we not have many args? default to everything
            if (arguments.Count == 1)
            {
                // With only -L present, the set is rebuilt as if the full default had been typed.
                // For example "-L lib\Foo.dll" runs as "-L lib\Foo.dll -A -X -E -I -P all". The
                // same happens for the two-argument constructor given an empty set. -D is not in
                // the defaults, so documents are skipped.
                string[] args = { "-L", arguments["L"].Parameter, "-A", "-X", "-E", "-I", "-P", "all" };
                arguments = Arguments.Parse(args);
            }

            if (arguments.Has("A"))
            {
                // -A is checked first, so it wins over -S when both are given; the list comes from
                // the main settings' Schools value.
                schools = controller.Settings().Schools().Read(controller.MainSettings().Schools);
            }
            else if (arguments.Has("S"))
            {
                if (String.IsNullOrEmpty(arguments["S"].Parameter))
                {
                    Console.WriteLine("No guid provided.");
                    return;
                }

                Guid school_guid;
                // Any text TryParse rejects ends the run; a valid guid yields a one-element array
                // from Read.
                if (Guid.TryParse(arguments["S"].Parameter, out school_guid))
                {
                    schools = new School[]
                    {
                        controller.Settings().Schools().Read(school_guid)
                    };
                }
                else
                {
                    Console.WriteLine("Invalid guid provided.");
                    return;
                }
            }
            else
            {
                Console.WriteLine("No scope switch provided (-A/-S).");
                return;
            }

            // rotate logs
            controller.DefaultFileLog.Rotate(schools);
            // Rotation happens before the info check below, so a run that then stops for lack of
            // -I, -P or -D still rotates both logs.
            controller.DebugFileLog.Rotate(schools);

            // -X and -E on their own do nothing; at least one of these content switches must be
            // present.
            if (!arguments.Has("I") && !arguments.Has("P") && !arguments.Has("D"))
            {
                Console.WriteLine("No info switch provided (-I/-P/-D).");
                return;
            }

            // basic stuff
            if (arguments.Has("I"))
            {
                // Extract?
                if (arguments.Has("X"))
                {
                    // Each missing timespan switch leaves its range null and the run continues.
                    DateRange assessment_timespan = null;
                    if (!arguments.Has("AS"))
                    {
                        Console.WriteLine("Missing assessment timespan switch (-AS).");
                    }
                    else
                    {
                        // The raw text after -AS is handed over; it is null when the switch has no
                        // value.
                        assessment_timespan = DateRange.Parse(arguments["AS"].Parameter);
                    }

                    DateRange attendance_lesson_timespan = null;
                    if (!arguments.Has("AL"))
                    {
                        Console.WriteLine("Missing attendance lesson timespan switch (-AL).");
                    }
                    else
                    {
                        attendance_lesson_timespan = DateRange.Parse(arguments["AL"].Parameter);
                    }

                    DateRange attendance_reg_timespan = null;
                    if (!arguments.Has("AR"))
                    {
                        Console.WriteLine("Missing assessment timespan switch (-AR).");
                    }
                    else
                    {
                        attendance_reg_timespan = DateRange.Parse(arguments["AR"].Parameter);
                    }

                    DateRange behaviour_timespan = null;
                    if (!arguments.Has("BE"))
                    {
                        Console.WriteLine("Missing assessment timespan switch (-BE).");
                    }
                    else
                    {
                        behaviour_timespan = DateRange.Parse(arguments["BE"].Parameter);
                    }

                    // timespans is filled here, but RunExtract receives only the schools.
                    Dictionary<TimeSpanExtractType, DateRange> timespans = new Dictionary<TimeSpanExtractType, DateRange>();
                    timespans.Add(TimeSpanExtractType.Assessment, assessment_timespan);
                    timespans.Add(TimeSpanExtractType.AttendanceLesson, attendance_lesson_timespan);
                    timespans.Add(TimeSpanExtractType.AttendanceRegistration, attendance_reg_timespan);
                    timespans.Add(TimeSpanExtractType.Behaviour, behaviour_timespan);

                    // This comes before the -E block below, so within one run the basic extract
                    // precedes the basic export.
                    controller.RunExtract(schools);
                }

                // Export Basic?
                if (arguments.Has("E"))
                {
                    // create basic export
                    foreach (School school in schools)
                    {
                        // GetCurrent picks the exporter configured for each school separately. The
                        // upload goes inside an extract session of its own, as in a scheduled extract;
                        // a school the platform refuses is logged and the next one goes on.
                        try
                        {
                            Exporters.IExporterGateway exporter = controller.Exporters().GetCurrent(school);
                            // A fresh SchoolSchedule is passed and the returned text is logged as
                            // info.
                            controller.Logs().LogInfo(school, exporter.PreNewExtract(school, new SchoolSchedule()));
                            controller.Exporters().RunBasicExport(exporter, school);
                            // Reached only if the export did not throw, so null is passed for the
                            // exception.
                            controller.Logs().LogInfo(school, exporter.PostNewExtract(school, null));
                        }
                        catch (Exception exception)
                        {
                            // Only the message is logged, and PostNewExtract is not called for the
                            // school that failed.
                            controller.Logs().LogError(school, exception.Message);
                        }
                    }
                }
            }

            // run photos?
            if (arguments.Has("P"))
            {
                // Only "staff", "students" or "all" do anything; another value, or none, skips
                // photos silently.
                string photos = arguments["P"].Parameter;

                if (photos == "all" || photos == "staff")
                {
                    // Extract photos?
                    if (arguments.Has("X"))
                    {
                        // With -P but neither -X nor -E, the photo step does nothing.
                        controller.ExtractPhotosStaff(schools);
                    }

                    // export photos?
                    if (arguments.Has("E"))
                    {
                        controller.ExportPhotosStaff(schools);
                    }
                }

                // With "all", staff are handled before students, and each extract runs before its
                // export.
                if (photos == "all" || photos == "students")
                {
                    // Extract photos?
                    if (arguments.Has("X"))
                    {
                        controller.ExtractPhotosStudents(schools);
                    }

                    // export photos?
                    if (arguments.Has("E"))
                    {
                        controller.ExportPhotosStudents(schools);
                    }
                }
            }

            if (arguments.Has("D"))
            {
                if (String.IsNullOrEmpty(arguments["D"].Parameter))
                {
                    Console.WriteLine("No days number provided for -D switch.");
                    return;
                }

                uint days;
                // uint rejects negative day counts. The date passed on is today minus days.
                if (uint.TryParse(arguments["D"].Parameter, out days))
                {
                    // Stays empty when -C is absent and is passed on in that state.
                    List<string> cats = new List<string>();
                    
                    if (arguments.Has("C"))
                    {
                        // no categories to fetch
                        if (String.IsNullOrEmpty(arguments["C"].Parameter))
                        {
                            Console.WriteLine("Categories switch requires comma separated list.");
                            return;
                        }

                        // Splits on commas only, with no trimming and no removal of empties: "a,
                        // b" gives "a" and " b", and "a,,b" gives three entries, one of them
                        // empty.
                        cats = arguments["C"].Parameter.Split(new char[] { ',' }).ToList();
                    }

                    // Extract documents?
                    if (arguments.Has("X"))
                    {
                        // -D 0 gives today at midnight and -D 7 the same weekday a week earlier; a
                        // count reaching past DateTime.MinValue makes AddDays throw
                        // ArgumentOutOfRangeException.
                        controller.ExtractDocuments(schools, DateTime.Today.AddDays(-days), cats);
                    }

                    // export documents?
                    if (arguments.Has("E"))
                    {
                        controller.ExportDocuments(schools);
                    }
                }
                else
                {
                    Console.WriteLine("Invalid date provided for -D switch.");
                    return;
                }
            }
            else
            {
                if (arguments.Has("C"))
                {
                    // This rejection comes only after the info and photo steps have already run,
                    // and it skips cleanup.
                    Console.WriteLine("Documents switch (-D) required for -C switch.");
                    return;
                }
            }

            if (!arguments.Has("K"))
            {
                // Runs last, for the schools in scope; any earlier return in Run skips it.
                controller.RunCleanup(schools);
            }

        } // Run

        #endregion Methods 

        // Private Methods (1) 

        /// <summary>
        /// Show help menu
        /// </summary>
        private void ShowHelp()
        {
            // Printed for -H, an empty set or a bare -L, and nothing else runs afterwards.
            Console.WriteLine("extract.exe [-H] | [ -L library_path [-A | -S <school_guid>] [-X] [-E] [-I [-F]] [-P staff|students|all] [-D days_previous] [-C categories] [-K]]");
            Console.WriteLine("\t-H\tHelp");
            Console.WriteLine("\t-L\tLibrary path");
            Console.WriteLine("\t-A\tAll schools");
            Console.WriteLine("\t-S\tSingle school (must provide GUID)");
            Console.WriteLine("\t-E\tExport data");
            Console.WriteLine("\t-I\tInformation (basic details)");
            Console.WriteLine("\t-F\tForce export of Information (basic details)");
            Console.WriteLine("\t-P\tPhotos (staff/students/all)");
            Console.WriteLine("\t-D\tDocuments (must provide number of days to fetch)");
            Console.WriteLine("\t-C\tDocument categories (comma separated list)");
            Console.WriteLine("\t-K\tKeep extract folders");
            Console.WriteLine("\t-X\tExtract Basic Data");
            Console.WriteLine("\t-AR\tExtract Registration Attendance");
            Console.WriteLine("\t-ARDate\tExtract date as 'last' or 'specific'");
            Console.WriteLine("\t-ARLast\tThe amount of time to go back (must provide time)");
            Console.WriteLine("\t-ARFrom\tDate to extract the attendance registration data from");
            Console.WriteLine("\t-ARTo\tDate to extract the attendance registration data to");
            Console.WriteLine("\t-AL\tExtract Lesson Attendance");
            Console.WriteLine("\t-ALDate\tExtract date as 'last' or 'specific'");
            Console.WriteLine("\t-ALLast\tThe amount of time to go back (must provide time)");
            Console.WriteLine("\t-ALFrom\tDate to extract the attendance lesson data from");
            Console.WriteLine("\t-ALTo\tDate to extract the attendance lesson data to");
            Console.WriteLine("\t-BE\tExtract Behaviour");
            Console.WriteLine("\t-AS\tExtract Assessment");
        } // ShowHelp

    } // Tool
} // namespace
