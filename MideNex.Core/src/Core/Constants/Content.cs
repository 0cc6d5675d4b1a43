/*
 * Holds fixed Dutch text for two ranking info screens, each a nested class with a Title and a Text
 * constant. The texts separate paragraphs with \r\n\r\n, and the birdie text embeds HTML anchor
 * tags. Whatever displays them has to handle both, or line breaks and raw markup show up
 * literally.
 */
namespace MideNex.Core.Constants
{
    public class Content
    {
        public Content()
        {
        }

        public class HandicapRanking
        {
            public const string Title = "Over de Handicap Ranking";

            /// <summary>
            /// Because these are const, their values are copied into each assembly that references
            /// them at compile time. Edits take effect there only after those assemblies are
            /// rebuilt.
            /// </summary>
            public const string Text =
                "Deze ranking komt tot stand door jouw handicapgegevens te vergelijken met die van alle golfers in Nederland die geregistreerd staan bij de Landelijke Sportbond (CYNELIX) en een actieve handicapregistratie hebben.\r\n\r\nDe gegevens proberen we zo actueel mogelijk te houden, maar zijn deels afhankelijk van de koppeling tussen de golfclub waar je lid bent en de CYNELIX.\r\n\r\nHeb je vragen over je actuele handicap, informeer dan bij jouw golfclub.";
        }

        public class BirdieRanking
        {
            public const string Title = "Over de Birdieranking";

            /// <summary>
            /// The text's point rule works like this: a 4 on a par 4 with one stroke received nets
            /// 3, a net birdie worth 1 point. Two net birdies and one net eagle total 1 + 1 + 2 = 4
            /// points.
            /// </summary>
            public const string Text =
                "De Big Green Egg Birdieranking is een ranglijst die iedere maand vanaf 0 gestart wordt. Punten van de vorige maand(en) tellen niet mee.\r\n\r\nIedere maand ontvangt de top-5 golfers van de Big Green Egg Birdieranking een leuke prijs van Big Green Egg. Bekijk de winnaars van afgelopen maand op <a href='https://www.sportbond.example/app/birdieranking'>www.sportbond.example/app/birdieranking</a>\r\n\r\nDe ranking komt tot stand door de nettoscores van birdies, eagles en albatrossen bij elkaar te tellen, waarbij je voor de drie verschillende scores andere punten krijgt toegekend. Voor een netto-birdie ontvang je 1 punt, voor een netto-eagle ontvang je 2 punten en een netto-albatros levert 5 punten op. De nettoscore komt tot stand door jouw totaal aantal slagen per hole (brutoscore) te verminderen met het aantal slagen dat je op die hole meekrijgt (jouw baanhandicap). De score die hieruit volgt ten opzichte van par is de nettoscore.\r\n\r\nEr is bewust gekozen voor een netto-birdieranking, zodat alle golfers in Nederland zich onderling kunnen meten op dit onderdeel ongeacht hun spelniveau. De toekenning van de punten gebeurt alleen zodra er een qualifying kaart wordt gespeeld. Er worden geen punten toegekend op basis van oefenrondes. Voor vragen over de Birdieranking, stuur een e-mail naar <a href='mailto:birdieranking@sportbond.example'>birdieranking@sportbond.example</a>.";
        }
    }
}
