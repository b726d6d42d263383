namespace AisRCon
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Словарь для получения названий.
    /// </summary>
    internal class keysInfo
    {
        /// <summary>
        /// Получить название организации по id.
        /// </summary>
        /// <param name="id">id организации.</param>
        /// <returns>Название.</returns>
        internal string getTitle(long id) =>
            keys.Any(x => x.Item1 == id) ? keys.First(x => x.Item1 == id).Item2 : id.ToString();

        /// <summary>
        /// Ключи для получения названий.
        /// </summary>
        internal IEnumerable<System.Tuple<long, string>> keys = new List<System.Tuple<long, string>>();

        /// <summary>
        /// Конструктор.
        /// </summary>
        internal keysInfo() =>
            ((List<System.Tuple<long, string>>)keys).AddRange(
                new[]
                {
                    new System.Tuple<long, string>(
                        -6762717790446602090L,
                        "Организация 1 (Организация 1)"),
                    new System.Tuple<long, string>(
                        -3090032294325962602L,
                        "Организация 2 (Организация 2)"),
                    new System.Tuple<long, string>(
                        3832304684303909527L,
                        "Организация 2 (Организация 2)"),
                    new System.Tuple<long, string>(
                        -4600145544375606633L,
                        "Организация 3 (Организация 3)"),
                    new System.Tuple<long, string>(
                        -7197596629461540201L,
                        "Организация 4 (Организация 4)"),
                    new System.Tuple<long, string>(
                        6636054050934055831L,
                        "Организация 5 (Организация 5)"),
                    new System.Tuple<long, string>(
                        -7349593116891534954L,
                        "Организация 6 (Организация 6)"),
                    new System.Tuple<long, string>(
                        3242600566622981240L,
                        "Организация 7 (Организация 7)"),
                    new System.Tuple<long, string>(
                        504411993181719672L,
                        "Организация 8 (Организация 8)"),
                    new System.Tuple<long, string>(
                        576469587219647608L,
                        "Организация 9 (Организация 9)"),
                    new System.Tuple<long, string>(
                        288239211067935864L,
                        "Организация 10 (Организация 10)"),
                    new System.Tuple<long, string>(
                        2464341795048260247L,
                        "Организация 10 (Организация 10)"),
                    new System.Tuple<long, string>(
                        216181617030007928L,
                        "Организация 11 (Организация 11)"),
                    new System.Tuple<long, string>(
                        0L,
                        "[не определена] ([не определена])"),
                    new System.Tuple<long, string>(
                        1513218309712710776L,
                        "Организация 12 (Организация 12)"),
                    new System.Tuple<long, string>(
                        2811960092751037079L,
                        "Организация 13 (Организация 13)"),
                    new System.Tuple<long, string>(
                        3963176507002260600L,
                        "Организация 14 (Организация 14)"),
                    new System.Tuple<long, string>(
                        3111725445389746839L,
                        "Организация 15 (Организация 15)"),
                    new System.Tuple<long, string>(
                        1666640611538633367L,
                        "ИП Петров Пётр Петрович (ИП Петров Пётр Петрович)"),
                    new System.Tuple<long, string>(
                        2738197408357485688L,
                        "Организация 16 (Организация 16)"),
                    new System.Tuple<long, string>(
                        2810255002395413624L,
                        "Организация 17 (Организация 17)"),
                    new System.Tuple<long, string>(
                        733252861562978967L,
                        "Организация 18 (Организация 18)"),
                    new System.Tuple<long, string>(
                        3530830942774692984L,
                        "Организация 19 (Организация 19)"),
                    new System.Tuple<long, string>(
                        432354399143791736L,
                        "Организация 20 (Организация 20)"),
                    new System.Tuple<long, string>(
                        4694163102344675991L,
                        "Организация 21 (Организация 21)"),
                    new System.Tuple<long, string>(
                        3386715754698837112L,
                        "Организация 22 (Организация 22)"),
                    new System.Tuple<long, string>(
                        3602888536812620920L,
                        "Организация 23 (Организация 23)"),
                    new System.Tuple<long, string>(
                        3674946130850548856L,
                        "Организация 24 (Организация 24)"),
                    new System.Tuple<long, string>(
                        3891118912964332664L,
                        "Организация 25 (Организация 25)"),
                    new System.Tuple<long, string>(
                        4048456207235547799L,
                        "Организация 26 (Организация 26)"),
                    new System.Tuple<long, string>(
                        5344370298546291351L,
                        "Организация 26 (Организация 26)"),
                    new System.Tuple<long, string>(
                        3315784673371619991L,
                        "Организация 26 (Организация 26)"),
                    new System.Tuple<long, string>(
                        2L,
                        "Организация 27 (Организация 27)"),
                    new System.Tuple<long, string>(
                        -502432833426265707L,
                        "Организация 27 (Организация 27)"),
                    new System.Tuple<long, string>(
                        2313161358615840150L,
                        "Организация 28 (Организация 28)"),
                    new System.Tuple<long, string>(
                        -3242591731697167721L,
                        "Организация 28 (Организация 28)"),
                    new System.Tuple<long, string>(
                        4481672953133531799L,
                        "Организация 28 (Организация 28)"),
                    new System.Tuple<long, string>(
                        1818067551939199639L,
                        "Организация 28 (Организация 28)"),
                    new System.Tuple<long, string>(
                        4396941288562229911L,
                        "Организация 28 (Организация 28)"),
                    new System.Tuple<long, string>(
                        4838554849663845782L,
                        "Организация 29 (Организация 29)"),
                    new System.Tuple<long, string>(
                        -7557040174720023146L,
                        "Организация 30 (Организация 30)"),
                    new System.Tuple<long, string>(
                        4616189618061333143L,
                        "Организация 31 (Организация 31)"),
                    new System.Tuple<long, string>(
                        3398247393828013974L,
                        "Организация 31 (Организация 31)"),
                    new System.Tuple<long, string>(
                        8578512865211869333L,
                        "Организация 32 (Организация 32)"),
                    new System.Tuple<long, string>(
                        3771201737978058133L,
                        "Организация 33 (Организация 33)"),
                    new System.Tuple<long, string>(
                        -6472798564430576234L,
                        "Организация 34 (Организация 34)"),
                    new System.Tuple<long, string>(
                        3242591731713331863L,
                        "Организация 34 (Организация 34)"),
                    new System.Tuple<long, string>(
                        1807069350490080662L,
                        "Организация 35 (Организация 35)"),
                    new System.Tuple<long, string>(
                        5775303572156908950L,
                        "Организация 36 (Организация 36)"),
                    new System.Tuple<long, string>(
                        6061845098448356758L,
                        "Организация 37 (Организация 37)"),
                    new System.Tuple<long, string>(
                        -932526597834734186L,
                        "Организация 38 (Организация 38)"),
                    new System.Tuple<long, string>(
                        -5755318848796208489L,
                        "Организация 39 (Организация 39)"),
                    new System.Tuple<long, string>(
                        2959427905143506326L,
                        "Организация 39 (Организация 39)"),
                    new System.Tuple<long, string>(
                        7001971520655681685L,
                        "Организация 40 (Организация 40)"),
                    new System.Tuple<long, string>(
                        1733885856545310102L,
                        "Организация 41 (Организация 41)"),
                    new System.Tuple<long, string>(
                        -8274238415378774634L,
                        "Организация 42 (Организация 42)"),
                    new System.Tuple<long, string>(
                        -4678958537853565546L,
                        "Организация 43 (Организация 43)"),
                    new System.Tuple<long, string>(
                        797137134052246934L,
                        "Организация 44 (Организация 44)"),
                    new System.Tuple<long, string>(
                        1521935199082186134L,
                        "Организация 45 (Организация 45)"),
                    new System.Tuple<long, string>(
                        -211950657455454826L,
                        "Организация 46 (Организация 46)"),
                    new System.Tuple<long, string>(
                        7142990483993986454L,
                        "Организация 47 (Организация 47)"),
                    new System.Tuple<long, string>(
                        5985002429806347670L,
                        "Организация 48 (Организация 48)"),
                    new System.Tuple<long, string>(
                        -859343103889963626L,
                        "Организация 48 (Организация 48)"),
                    new System.Tuple<long, string>(
                        -3163215788272096875L,
                        "Организация 49 (Организация 49)"),
                    new System.Tuple<long, string>(
                        -4751016131891493482L,
                        "Организация 49 (Организация 49)"),
                    new System.Tuple<long, string>(
                        -7541277576023206507L,
                        "Организация 50 (Организация 50)"),
                    new System.Tuple<long, string>(
                        8940771160244946326L,
                        "Организация 51 (Организация 51)"),
                    new System.Tuple<long, string>(
                        1379227385882478486L,
                        "Организация 52 (Организация 52)"),
                    new System.Tuple<long, string>(
                        -4095742386109086314L,
                        "Организация 53 (Организация 53)"),
                    new System.Tuple<long, string>(
                        -6912743953034745451L,
                        "Организация 54 (Организация 54)"),
                    new System.Tuple<long, string>(
                        -5825124643019356778L,
                        "Организация 55 (Организация 55)"),
                    new System.Tuple<long, string>(
                        6922314102252832150L,
                        "Организация 54 (удален) (Организация 54 (удален))"),
                    new System.Tuple<long, string>(
                        -5322128859641780075L,
                        "Организация 56 (Организация 56)"),
                    new System.Tuple<long, string>(
                        -4601271444281424490L,
                        "Организация 56 (Организация 56)"),
                    new System.Tuple<long, string>(
                        3032048449134855574L,
                        "Организация 57 (Организация 57)"),
                    new System.Tuple<long, string>(
                        -4745386632357280362L,
                        "Организация 58 (Организация 58)"),
                    new System.Tuple<long, string>(
                        -5538020166774487658L,
                        "Организация 59 (Организация 59)"),
                    new System.Tuple<long, string>(
                        -571957152668383850L,
                        "Организация 60 (Организация 60)"),
                    new System.Tuple<long, string>(
                        -7630786618623628907L,
                        "Организация 60 (Организация 60)"),
                    new System.Tuple<long, string>(
                        -1430455831643289706L,
                        "Организация 61 (Организация 61)"),
                    new System.Tuple<long, string>(
                        -5691705504059600233L,
                        "Организация 62 (Организация 62)"),
                    new System.Tuple<long, string>(
                        81627743247493269L,
                        "Организация 63 (Организация 63)"),
                    new System.Tuple<long, string>(
                        -4818288651325340266L,
                        "Организация 64 (Организация 64)"),
                    new System.Tuple<long, string>(
                        8579075815171753366L,
                        "Организация 65 (Организация 65)"),
                    new System.Tuple<long, string>(
                        1599059342696855702L,
                        "Организация 66 (Организация 66)"),
                    new System.Tuple<long, string>(
                        -1583859693944286569L,
                        "Организация 67 (Организация 67)"),
                    new System.Tuple<long, string>(
                        311874274204996247L,
                        "Организация 67 (Организация 67)"),
                    new System.Tuple<long, string>(
                        3314658160660909176L,
                        "Организация 67 (Организация 67)"),
                    new System.Tuple<long, string>(
                        3675218770917610135L,
                        "Организация 68 (Организация 68)"),
                    new System.Tuple<long, string>(
                        3409787867882476183L,
                        "Организация 68 (Организация 68)"),
                    new System.Tuple<long, string>(
                        2666139814319557752L,
                        "Организация 68 (Организация 68)"),
                    new System.Tuple<long, string>(
                        4924967667515937431L,
                        "Организация 69 (Организация 69)"),
                    new System.Tuple<long, string>(
                        8310267212409151895L,
                        "Организация 69 (Организация 69)"),
                    new System.Tuple<long, string>(
                        2095299726641792406L,
                        "Организация 69 (Организация 69)"),
                    new System.Tuple<long, string>(
                        1464795778811843223L,
                        "Организация 70 (Организация 70)"),
                    new System.Tuple<long, string>(
                        -7133701809748290921L,
                        "Организация 70 (Организация 70)"),
                    new System.Tuple<long, string>(
                        130L,
                        "Организация 71 (Организация 71 (временный))"),
                    new System.Tuple<long, string>(
                        6062126573421017238L,
                        "Организация 71 (Организация 71)"),
                    new System.Tuple<long, string>(
                        5773051772339173526L,
                        "Организация 71 (Организация 71)"),
                    new System.Tuple<long, string>(
                        -5453577673768879979L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        -211387707502033514L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        9160040167102306197L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        72066428954152056L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        2896940460307474581L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        2306405959174543253L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        1734448806498731414L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        1226386473537329045L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        -2508223517463271019L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        83582241148370202L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        10L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        -2877800161883172201L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        -4957055814842427499L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        3819061318926404728L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        -6967631573485989225L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        1L,
                        "Организация 72 (Организация 72)"),
                    new System.Tuple<long, string>(
                        -5330291633968486251L,
                        "Организация 73 (Организация 73)"),
                    new System.Tuple<long, string>(
                        -7842455801108993899L,
                        "Организация 74 (Организация 74)"),
                    new System.Tuple<long, string>(
                        5909285661070940053L,
                        "Организация 74 (Организация 74)"),
                    new System.Tuple<long, string>(
                        -8781174848434907243L,
                        "Организация 75 (Организация 75)"),
                    new System.Tuple<long, string>(
                        289356276065129111L,
                        "Организация 75 (Организация 75)"),
                    new System.Tuple<long, string>(
                        -425027214829460585L,
                        "Организация 75 (Организация 75)"),
                    new System.Tuple<long, string>(
                        -3819052484000591209L,
                        "Организация 75 (Организация 75)"),
                    new System.Tuple<long, string>(
                        -8786241398015457898L,
                        "Организация 76 (Организация 76)"),
                    new System.Tuple<long, string>(
                        -6984238597113838186L,
                        "Организация 76 (Организация 76)"),
                    new System.Tuple<long, string>(
                        3747003724888476792L,
                        "Организация 77 (Организация 77)"),
                    new System.Tuple<long, string>(
                        3098485378547125368L,
                        "Организация 78 (Организация 78)"),
                    new System.Tuple<long, string>(
                        -2657405255123900267L,
                        "Организация 79 (Организация 79)"),
                    new System.Tuple<long, string>(
                        9011421379399320982L,
                        "Организация 80 (Организация 80)"),
                    new System.Tuple<long, string>(
                        -5610077760812415594L,
                        "Организация 80 (Организация 80)"),
                    new System.Tuple<long, string>(
                        360296805105863800L,
                        "Организация 81 (Организация 81)"),
                    new System.Tuple<long, string>(
                        3242873206693057175L,
                        "Организация 82 (Организация 82)"),
                    new System.Tuple<long, string>(
                        -4099683035787074665L,
                        "Организация 82 (Организация 82)"),
                    new System.Tuple<long, string>(
                        9087701098087908758L,
                        "Организация 82 (Организация 82)"),
                    new System.Tuple<long, string>(
                        4266623871903335063L,
                        "Организация 83 (Организация 83)"),
                    new System.Tuple<long, string>(
                        8238314490386800974L,
                        "Организация 84 (Организация 84)"),
                    new System.Tuple<long, string>(
                        1230608598186657174L,
                        "Организация 85 (Организация 85)"),
                    new System.Tuple<long, string>(
                        82472168182866583L,
                        "Организация 86 (Организация 86)"),
                    new System.Tuple<long, string>(
                        -4314166968037580137L,
                        "Организация 86 (Организация 86)"),
                    new System.Tuple<long, string>(
                        6057060023844275606L,
                        "Организация 87 (Организация 87)"),
                    new System.Tuple<long, string>(
                        2599139934953866646L,
                        "Организация 87 (Организация 87)"),
                    new System.Tuple<long, string>(
                        2529615615706334614L,
                        "Организация 87 (Организация 87)"),
                    new System.Tuple<long, string>(
                        -8637904085288942186L,
                        "Организация 87 (Организация 87)"),
                    new System.Tuple<long, string>(
                        510595607760799126L,
                        "Организация 87 (Организация 87)"),
                    new System.Tuple<long, string>(
                        -4025655116908132970L,
                        "Организация 87 (Организация 87)"),
                    new System.Tuple<long, string>(
                        -4888375920526293610L,
                        "Организация 87 (Организация 87)"),
                    new System.Tuple<long, string>(
                        -5757570648612838505L,
                        "Организация 87 (Организация 87)"),
                    new System.Tuple<long, string>(
                        648527181257575544L,
                        "Организация 88 (Организация 88)"),
                    new System.Tuple<long, string>(
                        720584775295503480L,
                        "Организация 89 (Организация 89)"),
                    new System.Tuple<long, string>(
                        2815312717067650454L,
                        "Организация 90 (Организация 90)"),
                    new System.Tuple<long, string>(
                        -4521614025873333609L,
                        "Организация 91 (Организация 91)"),
                    new System.Tuple<long, string>(
                        3458773348736765048L,
                        "Организация 92 (Организация 92)"),
                    new System.Tuple<long, string>(
                        8364028932964812182L,
                        "Организация 93 (Организация 93)"),
                    new System.Tuple<long, string>(
                        3324219474954250389L,
                        "Организация 93 (Организация 93)"),
                    new System.Tuple<long, string>(
                        1811572950117210005L,
                        "Организация 93 (Организация 93)"),
                    new System.Tuple<long, string>(
                        -1073545561170812009L,
                        "Организация 93 (Организация 93)"),
                    new System.Tuple<long, string>(
                        5122844576137569175L,
                        "Организация 94 (Организация 94)"),
                    new System.Tuple<long, string>(
                        -8995940255664896618L,
                        "Организация 94 (Организация 94)"),
                    new System.Tuple<long, string>(
                        869757678043596182L,
                        "Организация 94 (Организация 94)"),
                    new System.Tuple<long, string>(
                        -6047208399644064362L,
                        "Организация 94 (Организация 94)"),
                    new System.Tuple<long, string>(
                        3530822107865043607L,
                        "Организация 95 (Организация 95)"),
                    new System.Tuple<long, string>(
                        6568500056527537558L,
                        "Организация 96 (Организация 96)"),
                    new System.Tuple<long, string>(
                        -5829065292697345129L,
                        "Организация 96 (Организация 96)"),
                    new System.Tuple<long, string>(
                        1157706579218597270L,
                        "Организация 96 (Организация 96)"),
                    new System.Tuple<long, string>(
                        -2445736072631220842L,
                        "Организация 96 (Организация 96)"),
                    new System.Tuple<long, string>(
                        -3305079176528853610L,
                        "Организация 96 (Организация 96)"),
                    new System.Tuple<long, string>(
                        5702401553187824279L,
                        "Организация 97 (Организация 97)"),
                    new System.Tuple<long, string>(
                        -2089670227090320745L,
                        "Организация 98 (Организация 98)"),
                    new System.Tuple<long, string>(
                        8791589422588057493L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        8731635252542662805L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        7789538505492949397L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        7568299173802762903L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        7286824197093131670L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        6920625252386105493L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        5554064240462333334L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        4549761523552446613L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        3972456346324916117L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        3249347131151442839L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        3170534137675403927L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        2384093052746925462L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        5409949052386477462L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        1452129404853577877L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        -7128916735143115370L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        -7198441054396061291L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        -7557321649703999082L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        -7990511638859847275L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        -8565846491251014250L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        1160802803958375319L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        -2946480056203517033L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        -3163497263247432809L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        -4235072499584297579L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        -5908441236124379243L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        -6313765202591260265L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        -6621135877163358059L,
                        "Организация 99 (Организация 99)"),
                    new System.Tuple<long, string>(
                        5854679515585274775L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        5552938340556822421L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        4258716397633628309L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        3751498489606197911L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        -8491537097398069355L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        438819488695542679L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        1015280241004025237L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        -7991074588811893865L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        -6478709538945539177L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        -641762946896665705L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        -1345168913691535979L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        -2954361355545455977L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        -569705352858737769L,
                        "Организация 100 (Организация 100)"),
                    new System.Tuple<long, string>(
                        1161365753911785622L,
                        "Организация 101 (Организация 101)"),
                    new System.Tuple<long, string>(
                        -4316137292878943851L,
                        "Организация 101 (Организация 101)"),
                    new System.Tuple<long, string>(
                        -356065845531310698L,
                        "Организация 102 (Организация 102)"),
                    new System.Tuple<long, string>(
                        -2077566803093682794L,
                        "Организация 102 (Организация 102)"),
                    new System.Tuple<long, string>(
                        792642369333431416L,
                        "Организация 103 (Организация 103)"),
                    new System.Tuple<long, string>(
                        864699963371359352L,
                        "Организация 104 (Организация 104)"),
                    new System.Tuple<long, string>(
                        936757557409287288L,
                        "Организация 105 (Организация 105)"),
                    new System.Tuple<long, string>(
                        1008815151447215224L,
                        "Организация 106 (Организация 106)"),
                    new System.Tuple<long, string>(
                        1080872745485143160L,
                        "Организация 107 (Организация 107)"),
                    new System.Tuple<long, string>(
                        -2078411228027864938L,
                        "Организация 108 (Организация 108)"),
                    new System.Tuple<long, string>(
                        -62205969851651947L,
                        "Организация 109 (Организация 109)"),
                    new System.Tuple<long, string>(
                        -1705738358857886315L,
                        "Организация 109 (Организация 109)"),
                    new System.Tuple<long, string>(
                        -6765532540213697641L,
                        "Организация 109 (Организация 109)"),
                    new System.Tuple<long, string>(
                        -6691504621335780713L,
                        "Организация 110 (Организация 110)"),
                    new System.Tuple<long, string>(
                        9012828754282874262L,
                        "Организация 110 (Организация 110)"),
                    new System.Tuple<long, string>(
                        1951184538565936534L,
                        "Организация 110 (Организация 110)"),
                    new System.Tuple<long, string>(
                        1518276024384947606L,
                        "Организация 110 (Организация 110)"),
                    new System.Tuple<long, string>(
                        721983315269407383L,
                        "Организация 110 (Организация 110)"),
                    new System.Tuple<long, string>(
                        2023805082557285782L,
                        "Организация 111 (Организация 111)"),
                    new System.Tuple<long, string>(
                        4035234101040188536L,
                        "Организация 112 (Организация 112)"),
                    new System.Tuple<long, string>(
                        730990514524218007L,
                        "Организация 113 (Организация 113)"),
                    new System.Tuple<long, string>(
                        -3520970483669965929L,
                        "Организация 113 (Организация 113)"),
                    new System.Tuple<long, string>(
                        6142065466806843542L,
                        "Организация 114 (Организация 114)"),
                    new System.Tuple<long, string>(
                        4402831585711711127L,
                        "Организация 114 (Организация 114)"),
                    new System.Tuple<long, string>(
                        2308677336834245271L,
                        "Организация 114 (Организация 114)"),
                    new System.Tuple<long, string>(
                        -928585948164835178L,
                        "Организация 115 (Организация 115)"),
                    new System.Tuple<long, string>(
                        3533636857625979286L,
                        "Организация 116 (Организация 116)"),
                    new System.Tuple<long, string>(
                        1152930339523071096L,
                        "Организация 117 (Организация 117)"),
                    new System.Tuple<long, string>(
                        1224987933560999032L,
                        "Организация 118 (Организация 118)"),
                    new System.Tuple<long, string>(
                        1297045527598926968L,
                        "Организация 119 (Организация 119)"),
                    new System.Tuple<long, string>(
                        1369103121636854904L,
                        "Организация 120 (Организация 120)"),
                    new System.Tuple<long, string>(
                        3170542972585053304L,
                        "Организация 121 (Организация 121)"),
                    new System.Tuple<long, string>(
                        1441160715674782840L,
                        "Организация 122 (Организация 122)"),
                    new System.Tuple<long, string>(
                        1585275903750638712L,
                        "Организация 123 (Организация 123)"),
                    new System.Tuple<long, string>(
                        1657333497788566648L,
                        "Организация 124 (Организация 124)"),
                    new System.Tuple<long, string>(
                        1729391091826494584L,
                        "Организация 125 (Организация 125)"),
                    new System.Tuple<long, string>(
                        1801448685864422520L,
                        "Организация 126 (Организация 126)"),
                    new System.Tuple<long, string>(
                        1873506279902350456L,
                        "Организация 127 (Организация 127)"),
                    new System.Tuple<long, string>(
                        1945563873940278392L,
                        "Организация 128 (Организация 128)"),
                    new System.Tuple<long, string>(
                        2017621467978206328L,
                        "Организация 129 (Организация 129)"),
                    new System.Tuple<long, string>(
                        2089679062016134264L,
                        "Организация 130 (Организация 130)"),
                    new System.Tuple<long, string>(
                        2161736656054062200L,
                        "Организация 131 (Организация 131)"),
                    new System.Tuple<long, string>(
                        2233794250091990136L,
                        "Организация 132 (Организация 132)"),
                    new System.Tuple<long, string>(
                        -1635088139702611305L,
                        "Организация 133 (Организация 133)"),
                    new System.Tuple<long, string>(
                        -200128708437657450L,
                        "Организация 134 (Организация 134)"),
                    new System.Tuple<long, string>(
                        9084604873343066775L,
                        "Организация 135 (Организация 135)"),
                    new System.Tuple<long, string>(
                        -59954170035750762L,
                        "Организация 136 (Организация 136)"),
                    new System.Tuple<long, string>(
                        9091360272784122519L,
                        "Организация 136 (Организация 136)"),
                    new System.Tuple<long, string>(
                        144124022992079992L,
                        "Организация 137 (Организация 137)"),
                    new System.Tuple<long, string>(
                        4107291695078116472L,
                        "Организация 137 (Организация 137)"),
                    new System.Tuple<long, string>(
                        1589489193491649175L,
                        "Организация 138 (Организация 138)"),
                    new System.Tuple<long, string>(
                        2305851844129918072L,
                        "Организация 138 (Организация 138)"),
                    new System.Tuple<long, string>(
                        -5454422098689502569L,
                        "Организация 138 (Организация 138)"),
                    new System.Tuple<long, string>(
                        7930838943806018199L,
                        "Организация 139 (Организация 139)"),
                    new System.Tuple<long, string>(
                        2377909438167846008L,
                        "Организация 139 (Организация 139)"),
                    new System.Tuple<long, string>(
                        -9054487050818792809L,
                        "Организация 139 (Организация 139)"),
                    new System.Tuple<long, string>(
                        2400981551351485079L,
                        "Организация 140 (Организация 140)"),
                    new System.Tuple<long, string>(
                        -140174538395331945L,
                        "Организация 140 (Организация 140)"),
                    new System.Tuple<long, string>(
                        3026427784509197432L,
                        "Организация 140 (Организация 140)"),
                    new System.Tuple<long, string>(
                        8584142364751450775L,
                        "Организация 141 (Организация 141)"),
                    new System.Tuple<long, string>(
                        4345410690468696727L,
                        "Организация 141 (Организация 141)"),
                    new System.Tuple<long, string>(
                        2954370190471269496L,
                        "Организация 141 (Организация 141)"),
                    new System.Tuple<long, string>(
                        2449967032205773944L,
                        "Организация 142 (Организация 142)"),
                    new System.Tuple<long, string>(
                        -4009892518210415977L,
                        "Организация 142 (Организация 142)"),
                    new System.Tuple<long, string>(
                        -4106438435225185641L,
                        "Организация 142 (Организация 142)"),
                    new System.Tuple<long, string>(
                        2882312596433341560L,
                        "Организация 143 (Организация 143)"),
                    new System.Tuple<long, string>(
                        3541537734826918551L,
                        "Организация 144 (Организация 144)"),
                    new System.Tuple<long, string>(
                        -792352059440092778L,
                        "Организация 145 (Организация 145)"),
                    new System.Tuple<long, string>(
                        -4971973988607438185L,
                        "Организация 146 (Организация 146)"),
                    new System.Tuple<long, string>(
                        6492501812811610262L,
                        "Организация 146 (Организация 146)"),
                    new System.Tuple<long, string>(
                        720857415362564759L,
                        "Организация 146 (Организация 146)"),
                    new System.Tuple<long, string>(
                        231653905836488854L,
                        "Организация 147 (Организация 147)"),
                    new System.Tuple<long, string>(
                        2522024626243701880L,
                        "Организация 148 (Организация 148)"),
                    new System.Tuple<long, string>(
                        2594082220281629816L,
                        "Организация 149 (Организация 149)"),
                    new System.Tuple<long, string>(
                        3540110782096564887L,
                        "Организация 150 (Организация 150)"),
                });
    }
}
