// The example host: it composes every scene in code and turns typed commands, one a line from
// standard input, into keys, clicks and time for the engine stand-in.
Scenes.Register();
for (string line; (line = System.Console.ReadLine()) != null && Commands.Run(line);)
{
}
