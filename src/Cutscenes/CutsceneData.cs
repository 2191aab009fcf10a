/*
 * Stores cutscene dialogue as static two-dimensional string tables, one per scene, where each row
 * is one spoken line. Column 0 holds the text and column 1 holds one of three speaker tags used
 * here: "voice", "hero" or "boss". The tables carry nothing else, so row order is the only
 * ordering of the lines.
 */
using System.Linq;

namespace Dortatra.Cutscenes
{
    public class CutsceneData
    {
        /// <summary>
        /// A rectangular string[,] needs every row to have exactly two entries, so a row missing
        /// its speaker tag fails to compile; here GetLength(0) is 4 lines and GetLength(1) is 2.
        /// </summary>
        public static string[,] Map1 = new string[,]
        { 
            { "Welcome, brave adventurer, to our quest in progress.", "voice" },
            {"Our fearless heroine has completed the tricksome Green Hills of Chaos.", "voice"},
            { "Guide our saviour through 4 more deadly arenas to save the kingdom.", "voice" },
            { "I'm ready! I will save my home lands from danger!", "hero" }
        };

        /// <summary>
        /// Forest, Snow, Desert and Castle share one shape: two voice lines, the second naming a
        /// bonus condition, then one hero reply, so each has three rows.
        /// </summary>
        public static string[,] Forest = new string[,]
        {
            { "You have entered the Forest of Treachery. Be careful.", "voice" },
            { "For an extra bonus try completing this level without firing.", "voice" },
            { "I will not fail!", "hero" }
        };

        /// <summary>
        /// The comma after the final row is allowed in a C# array initializer and adds no row, so
        /// this table has five rows.
        /// </summary>
        public static string[,] Boss1_Death = new string[,]
        {
            { "May you find peace in the next life", "hero" },
            { "Ha! You are an arrogant fool!", "boss" },
            { "I will defeat you and all your kind, in the name of justice!", "hero" },
            { "You will live to regret this!", "boss" },
            { "You will not.", "hero" },
        };

        public static string[,] Snow = new string[,]
        {
            { "Welcome to the Slopes of Death, a cold and dangerous journey awaits.", "voice" },
            { "For an extra bous try completing this level without taking damage.", "voice" },
            { "For the freedom of my country and my people!", "hero" }
        };

        public static string[,] Boss2_Death = new string[,]
        {
            { "You were tougher than your brothers, there is no shame in this death.", "hero" },
            { "HAHAHAHAHAHA! Have you learned nothing from what you've seen so far?", "boss" },
            { "Only that true evil can never succeed.", "hero" },
            { "I was destined to die this day, if only you understood your place as I do.", "boss" },
            { "You speak in riddles demon.", "hero" },
            { "It's really not that complicated. You will see.", "boss" }
        };

        public static string[,] Desert = new string[,]
        {
            { "Beware as you cross the deceptive Desert of Fatal Illusions.", "voice" },
            { "For an extra bonus try completing this level without dying.", "voice" },
            { "I will not be afraid of what awaits.", "hero" }
        };

        /// <summary>
        /// Both rows use the hero tag, so this scene has no boss line.
        /// </summary>
        public static string[,] Boss3_Entry = new string[,]
        {
            { "I don't understand. What happened here?", "hero" },
            { "Something is wrong.", "hero" }
        };

        public static string[,] Castle = new string[,]
        {
            { "You are nearly out of time, quickly climb the Tower of Doom.", "voice" },
            { "For an extra bonus try completing this level in under 60 seconds.", "voice" },
            { "My journey is nearly complete.", "hero" }
        };

        /// <summary>
        /// Ten rows, the longest table here; speakers do not strictly alternate, as several boss
        /// rows and the last two hero rows follow each other.
        /// </summary>
        public static string[,] Boss4_Death = new string[,]
        {
            { "You were a fearsome final foe, but now my quest is done.", "hero" },
            { "Yes it is, and I'm sure my master will want to thank you personally.", "boss" },
            { "What are you talking about?", "hero" },
            { "Haven't you seen yet? This is not your kingdom and you're no hero.", "boss" },
            { "I've not time for your trickery.", "hero" },
            { "Look at the world map...", "boss" },
            { "You are nearly out of time, quickly climb the Tower of Doom.", "boss" },
            { "Your bloodshed had created the seal to awaken our lord.", "boss" },
            { "No", "hero" },
            { "No.....", "hero" }
        };

        /// <summary>
        /// Rows alternate boss and hero, starting and ending with the boss, giving five rows.
        /// </summary>
        public static string[,] FinalBoss_Entry = new string[,]
        {
            { "Thank you my faithful minion.", "boss" },
            { "I don't work for you.", "hero" },
            { "But you did, and such a good job too. How can I repay you?", "boss" },
            { "By going straight back to hell!", "hero" },
            { "Such a predictable fool. Go ahead, do your worst.", "boss" }
        };

        public static string[,] FinalBoss_Death = new string[,]
        {
            { "Noooo. You knew? You've seen this before haven't you.", "boss" },
            { "I know your game, I wouldn't kill for you and now you're too weak to stay here.", "hero" },
            { "I will have my day, there will be other players. More foolish than you.", "boss" }
        };

        /// <summary>
        /// A single row still needs the nested braces, so Win is a 1 by 2 array rather than a flat
        /// string[].
        /// </summary>
        public static string[,] Win = new string[,]
        {
            { "Congratulations, you have completed easy mode. Now try to unlock hard mode.", "voice" }
        };
    }
}
