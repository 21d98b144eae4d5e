/*
 * Holds one static table of user-visible strings, keyed by constant names, in German or English.
 * Init empties the table and refills it for a language code, and Get looks a key up and always
 * returns a string. A missing key returns a marker naming the key, so Init must run before any
 * lookup or every lookup shows that marker. Both language branches add the same keys in the same
 * order, so a key found in one language is found in the other.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Every member is static, so all callers share the one table and the language last passed to Init.
/// </summary>
public class LNG {

    /// <summary>
    /// The Hashtable is non-generic and stores values as object, which is why Get casts each one
    /// back to string.
    /// </summary>
    private static Hashtable LanguageText = new System.Collections.Hashtable();

    // ===== Initialize hash table ============

    public static void Init(string lng) {

        // Clearing is needed because Hashtable.Add throws on a key already present. Without it, a
        // second Init would fail at the first key.
        LanguageText.Clear();           // empty existing hash table
        // Only "de" gives German; any other code fills the English texts.
        CreateLanguageHashtables(lng);  // create new hash tables in the chosen language

    }
    // ===== Get hashtable string value ============

    public static string Get(string sKey) {

        // This only logs. The lookup below still runs and then returns the not-found marker.
        if (LanguageText.Count == 0)
            Debug.Log("No entries in hash table!");

        // The try keeps Get from throwing, so a label always gets some text to show.
        try {
            // For a missing key the Hashtable indexer returns null, which is handled on the next
            // line. A value that is not a string would throw on the cast.
            string retText = (string)LanguageText[sKey];
            // Get("MISSION_22"), for example, returns "!!Key = MISSION_22 not found!!", since
            // mission names stop at 21.
            if (retText == null) retText = "!!Key = " + sKey + " not found!!";
            return retText;
        } catch (System.Exception) {
            return "!!Key = " + sKey + " not found!!";
        }
    }

    // ===== Create the Hashtables of strings ============

    private static void CreateLanguageHashtables(string sLanguage) {

        // A switch on a string is case-sensitive, and a null code falls to default. So "de" gives
        // German, while "DE", "en" or null give English.
        switch (sLanguage) {
            // The German branch. Each Add puts one key and value into the shared table, and any
            // key added twice would throw.
            case "de":
                // The menu texts come first; MENU_CAPTION and MENU_PLAY are keys the menu labels
                // ask for.
                LanguageText.Add("MENU_CAPTION", "Menu");
                LanguageText.Add("MENU_PLAY", "Spielen");
                LanguageText.Add("MENU_BUY", "Kaufen");
                LanguageText.Add("MENU_BUSY", "Lade...");
                LanguageText.Add("MENU_OPTIONS", "Optionen");
                LanguageText.Add("MENU_CREDITS", "Mitwirkende");
                LanguageText.Add("MENU_GETFULLVERSION", "Vollversion kaufen");
                // The » at the end marks a link to the next page of missions.
                LanguageText.Add("MENU_MISSIONSELECT", "Missionen »");
                LanguageText.Add("MENU_BACK", "zurück");
                LanguageText.Add("MENU_HIGHSCORE", "Highscore:");
                LanguageText.Add("LEADERBOARD", "Ranglisten");
                LanguageText.Add("ACHIEVEMENTS", "Errungenschaften");
                // The prompt shown before a mission starts.
                LanguageText.Add("GAME_TAPTOBEGIN", "Berühren zum Starten");
				
				// A verbatim string: its line breaks and leading spaces are part of the shown
				// text, so they keep the block's layout.
				LanguageText.Add("MENU_CREDITSLABEL",
@"seltaza:

  Alex Sample
  Chris Example

Besonderer Dank an:

  fgs
");
                // EMPTY maps to an empty string, for a label that must show nothing while still
                // being driven by a key.
                LanguageText.Add("EMPTY", System.String.Empty);

                // Car shop texts. FLOTTER_OTTO_NAME, OTTODESCRIPTION, TANK_NAME and SPACESHIP_NAME
                // are the keys the car shop's labels use.
                LanguageText.Add("SELECTCAR", "Auto Auswahl");
                LanguageText.Add("STANDARDCARNAME", "Rostlaube");
                LanguageText.Add("OTTODESCRIPTION", "(superschnelles Rennauto)");
                LanguageText.Add("FLOTTER_OTTO_NAME", "Flotter Otto");
                LanguageText.Add("SPACESHIP_NAME", "Raumschiff");
                LanguageText.Add("TANK_NAME", "Panzer");

                // Select Mission Text

                LanguageText.Add("FOLLOW", "« LE BOSS");
                LanguageText.Add("BOSSNYOU", "LE BOSS »");
                LanguageText.Add("KILL", "« ARNOLD");
                LanguageText.Add("PEPE", "LE PEPE »");

                // Load Mission Text

                LanguageText.Add("TUTORIAL_WIPELEFT", "Wisch' nach rechts oder links\num die Spur zu wechseln.");
                LanguageText.Add("TUTORIAL_WIPEDOWN", "Wisch' runter und halte\nfest um zu bremsen.");
                LanguageText.Add("TUTORIAL_WIPEANYWHERE", "Tipp: Du kannst auf dem\nganzen Bild wischen.");

                // The exit sign's TextMesh in every mission uses this key.
                LanguageText.Add("TUTORIAL_EXIT", "Fahre ab und halte an »");
                LanguageText.Add("TUTORIAL_PLAY", "Spielen");

                // The car shop uses this one key as the subtitle for both the tank and the
                // spaceship.
                LanguageText.Add("TUTORIAL_SHOOT", "(wische hoch um zu schießen)");
				
				// LOADING is the key of the loading label built for the menu and for every
				// mission.
				LanguageText.Add("LOADING", "Lade...");
				// Text for the store's restore-products action.
				LanguageText.Add("RESTORE", "Produkte Wiederh.");
				
                LanguageText.Add("DONE", "Fertig");
                LanguageText.Add("NOCONNECTION", "Keine Verbindung");
                LanguageText.Add("YOURHIGHSCORE", "Score:");
                // The pack page shows MENU_MISSIONPACK1 as its title and this key as its offer.
                LanguageText.Add("MENU_MISSIONPACK1_SUBTITLE", "Hol' Dir 6 weitere Missionen für nur:");
                LanguageText.Add("MENU_MISSIONPACK1", "Mission Pack");

                // The win and fail headlines are the same in both languages.
                LanguageText.Add("MISSION_WIN", "WIN!");
                LanguageText.Add("MISSION_FAIL", "FAIL!");

                // Seven fail reasons follow: target, time, race, exit, gas, dead and slow.
                LanguageText.Add("MISSION_FAIL_TARGET", "Dein Ziel hat ins Gras gebissen.");
                LanguageText.Add("MISSION_FAIL_TIME", "Dir ist die Zeit ausgegangen.");
                LanguageText.Add("MISSION_FAIL_RACE", "Du hast das Rennen verloren.");
                LanguageText.Add("MISSION_FAIL_EXIT", "Du hast die Ausfahrt verpasst.");
                LanguageText.Add("MISSION_FAIL_GAS", "Dir ist das Benzin ausgegangen.");
                LanguageText.Add("MISSION_FAIL_DEAD", "Du bist explodiert.");
                LanguageText.Add("MISSION_FAIL_SLOW", "Du bist zu langsam geworden.");

                // Ends with a space, so a score put right after it stays apart from the words.
                LanguageText.Add("MISSION_NEWHIGHSCORE", "NEU HIGHSCORE: ");

                // A second pack subtitle, separate from MENU_MISSIONPACK1_SUBTITLE.
                LanguageText.Add("MISSIONPACK_SUBTITLE", "Hol dir 9 neue Missionen und fahre den Panzer!");

                // names
		LanguageText.Add("MISSION_0",     "Tutorial");
                LanguageText.Add("MISSION_1",     "1. Triff Le Boss");
                LanguageText.Add("MISSION_2",     "2. Kleiner Gefallen");
                LanguageText.Add("MISSION_3",     "3. Wahnsinn");
                LanguageText.Add("MISSION_4",     "4. Freund und Helfer");
                LanguageText.Add("MISSION_5",     "5. Arni's Provokation");
                LanguageText.Add("MISSION_6",     "6. Arni's Ende");
                LanguageText.Add("MISSION_7",     "7. Gina's Revanche");
                LanguageText.Add("MISSION_8",     "8. Eisverkäufer");
                LanguageText.Add("MISSION_9",     "9. Oh oh");
                LanguageText.Add("MISSION_10",     "10. Chauffeur");
                LanguageText.Add("MISSION_11",     "11. Leibwächter");
                LanguageText.Add("MISSION_12",     "12. Speed");
                LanguageText.Add("MISSION_13",     "13. Kindermädchen");
                LanguageText.Add("MISSION_14",     "14. Höllentrip");
                LanguageText.Add("MISSION_15",     "15. Neues Werkzeug");
                LanguageText.Add("MISSION_16",     "16. Freie Fahrt");
                LanguageText.Add("MISSION_17",     "17. Harte Nuss");
                LanguageText.Add("MISSION_18",     "18. Putzfrau");
                LanguageText.Add("MISSION_19",     "19. Invasion");
                LanguageText.Add("MISSION_20",     "20. Alien Boss");
                LanguageText.Add("MISSION_21",     "21. Alien-Eis");
                // descr
								LanguageText.Add("MISSION0_1", "Fahre beim nächsten Rastplatz von der");
                LanguageText.Add("MISSION0_2", "Autobahn ab und halte an. Gehe Unfällen");
                LanguageText.Add("MISSION0_3", "und den Bullen lieber aus dem Weg.");
                LanguageText.Add("MISSION1_1", "Hey Grünschnabel! Le Boss wartet am nächsten Rastplatz");
                LanguageText.Add("MISSION1_2", "mit einem Job auf Dich. Halte vorher bei einer Tankstelle,");
                LanguageText.Add("MISSION1_3", "falls Dein Auto kaputt oder Dein Benzin alle ist.");
                LanguageText.Add("MISSION2_1", "Liefere das tickende Paket in Deinem Kofferraum zu Le Boss.");
                LanguageText.Add("MISSION2_2", "Er wartet auf Dich am nächsten Rastplatz. Sei vorsichtig:");
                LanguageText.Add("MISSION2_3", "der kleinste Schaden könnte Dich hochgehen lassen.");
                LanguageText.Add("MISSION3_1", "Le Boss meint seine Autobahn ist viel zu voll");
                LanguageText.Add("MISSION3_2", "heutzutage. Hol' Dir schweres Gerät und zerstöre");
                LanguageText.Add("MISSION3_3", "mindestens 10 Autos, indem Du auf sie drauf fährst.");
                LanguageText.Add("MISSION4_1", "Mach in nächster Zeit lieber einen Bogen um die Bullen.");
                LanguageText.Add("MISSION4_2", "Die sind offenbar unglücklich seit Le Boss ihr");
                LanguageText.Add("MISSION4_3", "\"Gehalt\" etwas reduziert hat.");
                LanguageText.Add("MISSION5_1", "Dein größter Feind Arnold hat Dich zu einem Rennen");
                LanguageText.Add("MISSION5_2", "herausgefordert. Besiege ihn und Du wirst Respekt");
                LanguageText.Add("MISSION5_3", "und Anerkennung für Deine Familie ernten.");
                LanguageText.Add("MISSION6_1", "Weißt Du was ein Kollege Deines Cousin's Onkel mir erzählt");
                LanguageText.Add("MISSION6_2", "hat? Angeblich hat Arnold Deiner liebenswürdigen Mutter eine");
                LanguageText.Add("MISSION6_3", "kleine Fußmassage verpasst. Mach ihn platt!");
                LanguageText.Add("MISSION7_1", "Arnold's verrückte Witwe Gina hat Dir Revanche für");
                LanguageText.Add("MISSION7_2", "Arnold's Tod geschworen. Nimm Deine Beine in die Hand");
                LanguageText.Add("MISSION7_3", "und hau ab, bevor sie Dich durch die Mangel dreht.");
                LanguageText.Add("MISSION8_1", "Der Eisverkäufer hat es gewagt Le Boss Heidelbeereis als");
                LanguageText.Add("MISSION8_2", "Blaubeereis zu verkaufen. Ziehe diesen linken Gauner");
                LanguageText.Add("MISSION8_3", "aus dem Verkehr! Die Polizei ist bereits alarmiert.");
                LanguageText.Add("MISSION9_1", "Huch! Sieht aus als wären Deine Bremsen gerade in den");
                LanguageText.Add("MISSION9_2", "Ruhestand gegangen. Versuche die Staatsgrenze zu erreichen");
                LanguageText.Add("MISSION9_3", "bevor die Bullen merken, dass Du leichte Beute bist.");
                LanguageText.Add("MISSION10_1", "Bringe Le Boss zum nächsten Rastplatz ohne");
                LanguageText.Add("MISSION10_2", "seine Limousine zu zerstören. Sei vorsichtig");
                LanguageText.Add("MISSION10_3", "sonst geht Le Boss in die Luft!");
                LanguageText.Add("MISSION11_1", "Halte die Bullen fern von Le Boss in der weißen Limousine.");
                LanguageText.Add("MISSION11_2", "Wenn Du sie losgeworden bist, folge Le Boss zum nächsten");
                LanguageText.Add("MISSION11_3", "Rastplatz, wo Du Deine Belohnung erhältst.");
                LanguageText.Add("MISSION12_1", "Jemand hat eine Bombe in Dein Auto gebaut!");
                LanguageText.Add("MISSION12_2", "Wenn Du zu langsam wirst, bist Du Geschichte!");
                LanguageText.Add("MISSION12_3", "Fahr' weiter bis die Batterie der Bombe leer geht.");
                LanguageText.Add("MISSION13_1", "Le Boss' Kinder haben den Bus verpasst! Stelle sicher,");
                LanguageText.Add("MISSION13_2", "dass sie vor dem Schulbus in der Schule ankommen,");
                LanguageText.Add("MISSION13_3", "ohne das Auto von Le Boss zu zerstören.");
                LanguageText.Add("MISSION14_1", "Die Bullen sind hinter Dir her! Versuche die Grenze zu");
                LanguageText.Add("MISSION14_2", "erreichen bevor das Benzin ausgeht. Vergiss nicht Deine");
                LanguageText.Add("MISSION14_3", "Uhr im Auge zu behalten.");
                LanguageText.Add("MISSION15_1", "Le Boss hat ein kleines Geschenk für Deine");
                LanguageText.Add("MISSION15_2", "nächste Mission. Fahr zum nächsten Rastplatz");
                LanguageText.Add("MISSION15_3", "und hol's Dir bevor die Bullen es bekommen.");
                LanguageText.Add("MISSION16_1", "Entsorge mindestens 20 Autos mit Deinem Panzer,");
                LanguageText.Add("MISSION16_2", "um diesen Stau für Le Boss zu beseitigen.");
                LanguageText.Add("MISSION16_3", "Wische hoch um Deine Waffe abzufeuern!");
                LanguageText.Add("MISSION17_1", "Hubert hat unsere neue Kutsche geklaut!");
                LanguageText.Add("MISSION17_2", "Zeig ihm, dass das eine schlechte Idee war.");
                LanguageText.Add("MISSION17_3", "Die Bullen sind diesmal sogar auf Deiner Seite.");
                LanguageText.Add("MISSION18_1", "Le Boss' Putzfrau will vor Gericht auspacken! Es");
                LanguageText.Add("MISSION18_2", "wäre doch eine Schande, wenn ihr und ihrem Beschützer");
                LanguageText.Add("MISSION18_3", "auf dem Weg dahin etwas passieren würde, oder?");
                LanguageText.Add("MISSION19_1", "Die Aliens greifen die Erde an! Zum Glück");
                LanguageText.Add("MISSION19_2", "hast Du zufälligerweise ein Raumschiff erbeuten");
                LanguageText.Add("MISSION19_3", "können, um ihnen kräftig einzuheizen.");
                LanguageText.Add("MISSION20_1", "Du hast den Boss der Aliens gefunden!");
                LanguageText.Add("MISSION20_2", "Zeige ihm, was du von ihm hältst und");
                LanguageText.Add("MISSION20_3", "rette mal wieder den Planeten!");
                LanguageText.Add("MISSION21_1", "Le Boss macht alles zu Geld. Auch das, was von ");
                LanguageText.Add("MISSION21_2", "den Aliens übrig ist. Bring das neue Spezial-Eis");
                LanguageText.Add("MISSION21_3", "zur Tankstelle, damit Le Boss' Kasse klingelt!");

                // Ends the German branch, so none of the English Adds below run.
                break;

            // The default branch takes every code but "de", including null.
            default:

                // The English branch adds the same keys as the German one, in the same order, so
                // only the values differ.
                LanguageText.Add("MENU_CAPTION", "Menu");
                LanguageText.Add("MENU_PLAY", "Play");
                LanguageText.Add("MENU_BUY", "Buy");
                LanguageText.Add("MENU_BUSY", "Busy...");
                LanguageText.Add("MENU_OPTIONS", "Options");
                LanguageText.Add("MENU_CREDITS", "Credits");
                LanguageText.Add("MENU_GETFULLVERSION", "Buy Full Version");
                // As in German, the » marks the way on to the missions.
                LanguageText.Add("MENU_MISSIONSELECT", "Missions »");
                LanguageText.Add("MENU_BACK", "back");
                LanguageText.Add("MENU_HIGHSCORE", "Highscore:");
                LanguageText.Add("LEADERBOARD", "Leaderboards");
                LanguageText.Add("ACHIEVEMENTS", "Achievements");
                // English form of the start prompt.
                LanguageText.Add("GAME_TAPTOBEGIN", "Tap to Begin");
				
				// Also a verbatim string whose line breaks and indents are kept. Its blank lines
				// differ from the German block, so the two credits show with different spacing.
				LanguageText.Add("MENU_CREDITSLABEL",
@"seltaza:
  Alex Sample
  Chris Example

Special Thanks to:
  sdf
");
                // The same empty value as in German.
                LanguageText.Add("EMPTY", System.String.Empty);

                // Car shop texts, matching the German keys one for one.
                LanguageText.Add("SELECTCAR", "Select Car");
                LanguageText.Add("STANDARDCARNAME", "Rustbucket");
                LanguageText.Add("OTTODESCRIPTION", "(superfast racing car)");
                LanguageText.Add("FLOTTER_OTTO_NAME", "Flotter Otto");
                LanguageText.Add("SPACESHIP_NAME", "Spaceship");
                LanguageText.Add("TANK_NAME", "Tank");

                // Select Mission Text

                LanguageText.Add("FOLLOW", "« LE BOSS");
                LanguageText.Add("BOSSNYOU", "LE BOSS »");
                LanguageText.Add("KILL", "« ARNOLD");
                LanguageText.Add("PEPE", "LE PEPE »");

                // Load Mission Text

                LanguageText.Add("TUTORIAL_WIPELEFT", "Wipe to the right or\nleft to switch lanes.");
                LanguageText.Add("TUTORIAL_WIPEDOWN", "Wipe down and\nhold to brake.");
                LanguageText.Add("TUTORIAL_WIPEANYWHERE", "Hint: You can wipe\nanywhere on the screen.");

                // The exit sign's text.
                LanguageText.Add("TUTORIAL_EXIT", "Exit here and stop »");
                LanguageText.Add("TUTORIAL_PLAY", "Play");

                // Shared by the tank and spaceship subtitles in the car shop.
                LanguageText.Add("TUTORIAL_SHOOT", "(wipe upwards to shoot)");
				
				// The loading label's text.
				LanguageText.Add("LOADING", "Loading...");
				LanguageText.Add("RESTORE", "Restore Products");
				
                // Short status words for the store and online features.
                LanguageText.Add("DONE", "Done");
                LanguageText.Add("NOCONNECTION", "No Connection");
                LanguageText.Add("YOURHIGHSCORE", "Score:");
                // The offer line on the pack page, under the MENU_MISSIONPACK1 title.
                LanguageText.Add("MENU_MISSIONPACK1_SUBTITLE", "Get 6 more unique missions for just:");
                LanguageText.Add("MENU_MISSIONPACK1", "Mission Pack");

                // Win and fail headlines, the same as in German.
                LanguageText.Add("MISSION_WIN", "WIN!");
                LanguageText.Add("MISSION_FAIL", "FAIL!");

                // The seven fail reasons, matching the German keys.
                LanguageText.Add("MISSION_FAIL_TARGET", "Your target bit the dust.");
                LanguageText.Add("MISSION_FAIL_TIME", "You ran out of time.");
                LanguageText.Add("MISSION_FAIL_RACE", "You lost the race.");
                LanguageText.Add("MISSION_FAIL_EXIT", "You missed the exit.");
                LanguageText.Add("MISSION_FAIL_GAS", "You ran out of gas.");
                LanguageText.Add("MISSION_FAIL_DEAD", "You blew up.");
                LanguageText.Add("MISSION_FAIL_SLOW", "You got too slow.");

                // Keeps its trailing space, as in German.
                LanguageText.Add("MISSION_NEWHIGHSCORE", "NEW HIGHSCORE: ");

                // The second pack subtitle, matching the German key.
                LanguageText.Add("MISSIONPACK_SUBTITLE", "Get 9 more missions and try the Tank!");

				// names
LanguageText.Add("MISSION_0",     "Tutorial");
                LanguageText.Add("MISSION_1",     "1. Meet Le Boss");
                LanguageText.Add("MISSION_2",     "2. Small Favor");
                LanguageText.Add("MISSION_3",     "3. Frenzy");
                LanguageText.Add("MISSION_4",     "4. Friends In Need");
                LanguageText.Add("MISSION_5",     "5. Arnold's Challenge");
                LanguageText.Add("MISSION_6",     "6. Arnold's End");
                LanguageText.Add("MISSION_7",     "7. Gina's Revenge");
                LanguageText.Add("MISSION_8",     "8. Ice-Cream Seller");
                LanguageText.Add("MISSION_9",     "9. Yikes");
                LanguageText.Add("MISSION_10",     "10. Chauffeur");
                LanguageText.Add("MISSION_11",     "11. Bodyguard");
                LanguageText.Add("MISSION_12",     "12. Speed");
                LanguageText.Add("MISSION_13",     "13. Nanny");
                LanguageText.Add("MISSION_14",     "14. Hell of a Trip");
                LanguageText.Add("MISSION_15",     "15. New Tool");
                LanguageText.Add("MISSION_16",     "16. Clear Run");
                LanguageText.Add("MISSION_17",     "17. Hard One");
                LanguageText.Add("MISSION_18",     "18. Cleaning Lady");
                LanguageText.Add("MISSION_19",     "19. Invasion");
                LanguageText.Add("MISSION_20",     "20. Alien Boss");
                LanguageText.Add("MISSION_21",     "21. Alien Ice Cream");
				// descr
				LanguageText.Add("MISSION0_1", "Get off the highway at the next exit and stop");
                LanguageText.Add("MISSION0_2", "at the rest area. Try to avoid crashes and the");
                LanguageText.Add("MISSION0_3", "cops which might be following you.");
                LanguageText.Add("MISSION1_1", "Hey Greenhorn! Le Boss is waiting for you at the next rest area.");
                LanguageText.Add("MISSION1_2", "He has a new job for you! Before your car brakes down or you");
                LanguageText.Add("MISSION1_3", "run out of gas you should make a quick stop at a gas station.");
                LanguageText.Add("MISSION2_1", "Deliver the ticking packet in your trunk to Le Boss. He");
                LanguageText.Add("MISSION2_2", "is waiting for you at the next rest area. Be careful,");
                LanguageText.Add("MISSION2_3", "the smallest impact could make you blow up.");
                LanguageText.Add("MISSION3_1", "Le Boss says his highway is way too crowded");
                LanguageText.Add("MISSION3_2", "these days. Get some heavy machinery and destroy");
                LanguageText.Add("MISSION3_3", "at least 10 cars by crashing into them.");
                LanguageText.Add("MISSION4_1", "You better avoid the cops for some time.");
                LanguageText.Add("MISSION4_2", "Apparently they are a bit unhappy since");
                LanguageText.Add("MISSION4_3", "Le Boss somewhat reduced their \"salary\".");
                LanguageText.Add("MISSION5_1", "Your biggest enemy Arnold has challenged you to");
                LanguageText.Add("MISSION5_2", "prove your driving skills. Defeat him and you");
                LanguageText.Add("MISSION5_3", "will earn respect and glory for the family!");
                LanguageText.Add("MISSION6_1", "You know what a co-worker of your cousin's uncle told me?");
                LanguageText.Add("MISSION6_2", "Apparently Arnold gave your lovely mother a little foot");
                LanguageText.Add("MISSION6_3", "massage. Let's make sure he gets what he deserves.");
                LanguageText.Add("MISSION7_1", "Arnold's crazy widow Gina seeks bloody revenge");
                LanguageText.Add("MISSION7_2", "for Arnold's death. Hurry up and get out");
                LanguageText.Add("MISSION7_3", "of there, before she screws you.");
                LanguageText.Add("MISSION8_1", "The ice-cream seller dared to sell blueberry icecream");
                LanguageText.Add("MISSION8_2", "as huckleberry icecream to Le Boss. Take this crooked");
                LanguageText.Add("MISSION8_3", "rascal off the streets! The cops have already been called.");
                LanguageText.Add("MISSION9_1", "Seems like your brakes just gave up.");
                LanguageText.Add("MISSION9_2", "Try to get out of this state before the");
                LanguageText.Add("MISSION9_3", "cops notice that you are an easy catch.");
                LanguageText.Add("MISSION10_1", "Get Le Boss to the next rest area without");
                LanguageText.Add("MISSION10_2", "busting his limousine. You have to be careful,");
                LanguageText.Add("MISSION10_3", "otherwise Le Boss will probably blow up.");
                LanguageText.Add("MISSION11_1", "Keep the cops away from Le Boss in the white limousine.");
                LanguageText.Add("MISSION11_2", "Once you got rid of the cops, follow Le Boss to the next");
                LanguageText.Add("MISSION11_3", "rest area where you will receive your reward.");
                LanguageText.Add("MISSION12_1", "Oh boy, someone planted a bomb in your car! If you");
                LanguageText.Add("MISSION12_2", "get too slow you will be history! You better");
                LanguageText.Add("MISSION12_3", "drive fast enough until the bomb's battery dies.");
                LanguageText.Add("MISSION13_1", "Le Boss' children have missed the bus! Make sure");
                LanguageText.Add("MISSION13_2", "that they arrive at school before the schoolbus,");
                LanguageText.Add("MISSION13_3", "without harming the car of Le Boss.");
                LanguageText.Add("MISSION14_1", "The cops are on to you! Try to reach the border");
                LanguageText.Add("MISSION14_2", "without running out of gas. Don't forget to");
                LanguageText.Add("MISSION14_3", "keep an eye on the watch.");
                LanguageText.Add("MISSION15_1", "Le Boss has a little present for your");
                LanguageText.Add("MISSION15_2", "next mission. Hurry up to get it at the");
                LanguageText.Add("MISSION15_3", "next rest area before the cops do so.");
                LanguageText.Add("MISSION16_1", "Dispose at least 20 cars with your tank");
                LanguageText.Add("MISSION16_2", "to clear this traffic jam for Le Boss.");
                LanguageText.Add("MISSION16_3", "Wipe upwards to shoot your gun!");
                LanguageText.Add("MISSION17_1", "Hubert has stolen our new ride!");
                LanguageText.Add("MISSION17_2", "Show him that this was a bad idea.");
                LanguageText.Add("MISSION17_3", "Even the cops are on your side this time.");
                LanguageText.Add("MISSION18_1", "Le Boss' cleaning lady wants to reveal all");
                LanguageText.Add("MISSION18_2", "in court! Wouldn't it be a shame if some-");
                LanguageText.Add("MISSION18_3", "thing happened to them on their way there?");
                LanguageText.Add("MISSION19_1", "Aliens attack the Earth! Luckily you");
                LanguageText.Add("MISSION19_2", "could capture a spaceship by accident.");
                LanguageText.Add("MISSION19_3", "Make them regret their journey.");
                LanguageText.Add("MISSION20_1", "You found the alien Boss!");
                LanguageText.Add("MISSION20_2", "Show him how you feel about him");
                LanguageText.Add("MISSION20_3", "and save the planet once again!");
                LanguageText.Add("MISSION21_1", "Le Boss turns everything into money. Even, what's");
                LanguageText.Add("MISSION21_2", "left of the aliens. Deliver the tasty ice cream to");
                LanguageText.Add("MISSION21_3", "the gas station to keep Le Boss' tills ringing!");

                // Ends the English branch. After it the table holds one language's full key set.
                break;

        }
    }
}
