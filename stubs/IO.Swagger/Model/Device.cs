// Stand-in for the device models of IO.Swagger.Model (the Swagger-generated controller client): only the
// fields 003 and 006 read or fill. Constructor positions every caller leaves empty keep no field.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    public class DeviceInfo
    {
        public string Brand { get; set; }
        public string Firmware { get; set; }
        public string Mac { get; set; }
    }

    public class DeviceConfigAPI
    {
        public DeviceConfigAPI(bool? advanced_mode = null, bool? touch_menu_debug = null,
            bool? transfer_group_addresses = null)
        {
            AdvancedMode = advanced_mode;
            TouchMenuDebug = touch_menu_debug;
            TransferGroupAddresses = transfer_group_addresses;
        }

        public bool? AdvancedMode { get; set; }
        public bool? TouchMenuDebug { get; set; }
        public bool? TransferGroupAddresses { get; set; }
    }

    public class DeviceDateTime
    {
        // The zones, named as the controller parameters' time zone list (part 005's DateTimeZone resources).
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TimezoneEnum
        {
            AfricaAbidjan, AfricaAccra, AfricaAddisAbaba, AfricaAlgiers, AfricaAsmara, AfricaBamako, AfricaBangui,
            AfricaBanjul, AfricaBissau, AfricaBlantyre, AfricaBrazzaville, AfricaBujumbura, AfricaCairo,
            AfricaCasablanca, AfricaCeuta, AfricaConakry, AfricaDakar, AfricaDaresSalaam, AfricaDjibouti,
            AfricaDouala, AfricaElAaiun, AfricaFreetown, AfricaGaborone, AfricaHarare, AfricaJohannesburg,
            AfricaJuba, AfricaKampala, AfricaKhartoum, AfricaKigali, AfricaKinshasa, AfricaLagos, AfricaLibreville,
            AfricaLome, AfricaLuanda, AfricaLubumbashi, AfricaLusaka, AfricaMalabo, AfricaMaputo, AfricaMaseru,
            AfricaMbabane, AfricaMogadishu, AfricaMonrovia, AfricaNairobi, AfricaNdjamena, AfricaNiamey,
            AfricaNouakchott, AfricaOuagadougou, AfricaPortoNovo, AfricaSaoTome, AfricaTripoli, AfricaTunis,
            AfricaWindhoek, AmericaAdak, AmericaAnchorage, AmericaAnguilla, AmericaAntigua, AmericaAraguaina,
            AmericaArgentinaBuenosAires, AmericaArgentinaCatamarca, AmericaArgentinaCordoba, AmericaArgentinaJujuy,
            AmericaArgentinaLaRioja, AmericaArgentinaMendoza, AmericaArgentinaRioGallegos, AmericaArgentinaSalta,
            AmericaArgentinaSanJuan, AmericaArgentinaSanLuis, AmericaArgentinaTucuman, AmericaArgentinaUshuaia,
            AmericaAruba, AmericaAsuncion, AmericaAtikokan, AmericaBahia, AmericaBahiaBanderas, AmericaBarbados,
            AmericaBelem, AmericaBelize, AmericaBlancSablon, AmericaBoaVista, AmericaBogota, AmericaBoise,
            AmericaCambridgeBay, AmericaCampoGrande, AmericaCancun, AmericaCaracas, AmericaCayenne, AmericaCayman,
            AmericaChicago, AmericaChihuahua, AmericaCostaRica, AmericaCreston, AmericaCuiaba, AmericaCuracao,
            AmericaDanmarkshavn, AmericaDawson, AmericaDawsonCreek, AmericaDenver, AmericaDetroit, AmericaDominica,
            AmericaEdmonton, AmericaEirunepe, AmericaElSalvador, AmericaFortaleza, AmericaGlaceBay, AmericaGodthab,
            AmericaGooseBay, AmericaGrandTurk, AmericaGrenada, AmericaGuadeloupe, AmericaGuatemala,
            AmericaGuayaquil, AmericaGuyana, AmericaHalifax, AmericaHavana, AmericaHermosillo,
            AmericaIndianaIndianapolis, AmericaIndianaKnox, AmericaIndianaMarengo, AmericaIndianaPetersburg,
            AmericaIndianaTellCity, AmericaIndianaVevay, AmericaIndianaVincennes, AmericaIndianaWinamac,
            AmericaInuvik, AmericaIqaluit, AmericaJamaica, AmericaJuneau, AmericaKentuckyLouisville,
            AmericaKentuckyMonticello, AmericaKralendijk, AmericaLaPaz, AmericaLima, AmericaLosAngeles,
            AmericaLowerPrinces, AmericaMaceio, AmericaManagua, AmericaManaus, AmericaMarigot, AmericaMartinique,
            AmericaMatamoros, AmericaMazatlan, AmericaMenominee, AmericaMerida, AmericaMetlakatla,
            AmericaMexicoCity, AmericaMiquelon, AmericaMoncton, AmericaMonterrey, AmericaMontevideo,
            AmericaMontserrat, AmericaNassau, AmericaNewYork, AmericaNipigon, AmericaNome, AmericaNoronha,
            AmericaNorthDakotaBeulah, AmericaNorthDakotaCenter, AmericaNorthDakotaNewSalem, AmericaOjinaga,
            AmericaPanama, AmericaPangnirtung, AmericaParamaribo, AmericaPhoenix, AmericaPortAuPrince,
            AmericaPortofSpain, AmericaPortoVelho, AmericaPuertoRico, AmericaRainyRiver, AmericaRankinInlet,
            AmericaRecife, AmericaRegina, AmericaResolute, AmericaRioBranco, AmericaSantaIsabel, AmericaSantarem,
            AmericaSantiago, AmericaSantoDomingo, AmericaSaoPaulo, AmericaScoresbysund, AmericaSitka,
            AmericaStBarthelemy, AmericaStJohns, AmericaStKitts, AmericaStLucia, AmericaStThomas, AmericaStVincent,
            AmericaSwiftCurrent, AmericaTegucigalpa, AmericaThule, AmericaThunderBay, AmericaTijuana,
            AmericaToronto, AmericaTortola, AmericaVancouver, AmericaWhitehorse, AmericaWinnipeg, AmericaYakutat,
            AmericaYellowknife, AntarcticaCasey, AntarcticaDavis, AntarcticaDumontDUrville, AntarcticaMacquarie,
            AntarcticaMawson, AntarcticaMcMurdo, AntarcticaPalmer, AntarcticaRothera, AntarcticaSyowa,
            AntarcticaTroll, AntarcticaVostok, ArcticLongyearbyen, AsiaAden, AsiaAlmaty, AsiaAmman, AsiaAnadyr,
            AsiaAqtau, AsiaAqtobe, AsiaAshgabat, AsiaBaghdad, AsiaBahrain, AsiaBaku, AsiaBangkok, AsiaBeirut,
            AsiaBishkek, AsiaBrunei, AsiaChita, AsiaChoibalsan, AsiaColombo, AsiaDamascus, AsiaDhaka, AsiaDili,
            AsiaDubai, AsiaDushanbe, AsiaGaza, AsiaHebron, AsiaHoChiMinh, AsiaHongKong, AsiaHovd, AsiaIrkutsk,
            AsiaJakarta, AsiaJayapura, AsiaJerusalem, AsiaKabul, AsiaKamchatka, AsiaKarachi, AsiaKathmandu,
            AsiaKhandyga, AsiaKolkata, AsiaKrasnoyarsk, AsiaKualaLumpur, AsiaKuching, AsiaKuwait, AsiaMacau,
            AsiaMagadan, AsiaMakassar, AsiaManila, AsiaMuscat, AsiaNicosia, AsiaNovokuznetsk, AsiaNovosibirsk,
            AsiaOmsk, AsiaOral, AsiaPhnomPenh, AsiaPontianak, AsiaPyongyang, AsiaQatar, AsiaQyzylorda, AsiaRangoon,
            AsiaRiyadh, AsiaSakhalin, AsiaSamarkand, AsiaSeoul, AsiaShanghai, AsiaSingapore, AsiaSrednekolymsk,
            AsiaTaipei, AsiaTashkent, AsiaTbilisi, AsiaThimphu, AsiaTokyo, AsiaUlaanbaatar, AsiaUrumqi,
            AsiaUstNera, AsiaVientiane, AsiaVladivostok, AsiaYakutsk, AsiaYekaterinburg, AsiaYerevan,
            AtlanticAzores, AtlanticBermuda, AtlanticCanary, AtlanticCapeVerde, AtlanticFaroe, AtlanticMadeira,
            AtlanticReykjavik, AtlanticSouthGeorgia, AtlanticStanley, AtlanticStHelena, AustraliaAdelaide,
            AustraliaBrisbane, AustraliaBrokenHill, AustraliaCurrie, AustraliaDarwin, AustraliaEucla,
            AustraliaHobart, AustraliaLindeman, AustraliaLordHowe, AustraliaMelbourne, AustraliaPerth,
            AustraliaSydney, EuropeAmsterdam, EuropeAndorra, EuropeAthens, EuropeBelgrade, EuropeBerlin,
            EuropeBratislava, EuropeBrussels, EuropeBucharest, EuropeBudapest, EuropeBusingen, EuropeChisinau,
            EuropeCopenhagen, EuropeDublin, EuropeGibraltar, EuropeGuernsey, EuropeHelsinki, EuropeIsleofMan,
            EuropeIstanbul, EuropeJersey, EuropeKaliningrad, EuropeKiev, EuropeLisbon, EuropeLjubljana,
            EuropeLondon, EuropeLuxembourg, EuropeMadrid, EuropeMalta, EuropeMariehamn, EuropeMinsk, EuropeMonaco,
            EuropeMoscow, EuropeOslo, EuropeParis, EuropePodgorica, EuropePrague, EuropeRiga, EuropeRome,
            EuropeSamara, EuropeSanMarino, EuropeSarajevo, EuropeSimferopol, EuropeSkopje, EuropeSofia,
            EuropeStockholm, EuropeTallinn, EuropeTirane, EuropeUzhgorod, EuropeVaduz, EuropeVatican, EuropeVienna,
            EuropeVilnius, EuropeVolgograd, EuropeWarsaw, EuropeZagreb, EuropeZaporozhye, EuropeZurich,
            IndianAntananarivo, IndianChagos, IndianChristmas, IndianCocos, IndianComoro, IndianKerguelen,
            IndianMahe, IndianMaldives, IndianMauritius, IndianMayotte, IndianReunion, PacificApia,
            PacificAuckland, PacificBougainville, PacificChatham, PacificChuuk, PacificEaster, PacificEfate,
            PacificEnderbury, PacificFakaofo, PacificFiji, PacificFunafuti, PacificGalapagos, PacificGambier,
            PacificGuadalcanal, PacificGuam, PacificHonolulu, PacificJohnston, PacificKiritimati, PacificKosrae,
            PacificKwajalein, PacificMajuro, PacificMarquesas, PacificMidway, PacificNauru, PacificNiue,
            PacificNorfolk, PacificNoumea, PacificPagoPago, PacificPalau, PacificPitcairn, PacificPohnpei,
            PacificPortMoresby, PacificRarotonga, PacificSaipan, PacificTahiti, PacificTarawa, PacificTongatapu,
            PacificWake, PacificWallis, UTC
        }

        public DeviceDateTime(TimezoneEnum? timezone = null, bool? ntp = null, DateTime? datetime = null)
        {
            Timezone = timezone;
            Datetime = datetime;
        }

        public TimezoneEnum? Timezone { get; set; }
        public DateTime? Datetime { get; set; }
    }

    public class DeviceConfigGeneral
    {
        // Empty (no language chosen), then the languages of the controller parameters (part 005's ControllerLanguage).
        [JsonConverter(typeof(StringEnumConverter))]
        public enum LanguageEnum
        {
            Empty, Czech, Danish, Dutch, English, French, German, Italian, Portuguese, Russian, Spanish, Turkish
        }

        // The callers fill only the third position (a flag whose name they don't show) and the language.
        public DeviceConfigGeneral(object arg1 = null, object arg2 = null, bool? option3 = null, object arg4 = null,
            object arg5 = null, object arg6 = null, object arg7 = null, object arg8 = null, object arg9 = null,
            object arg10 = null, LanguageEnum? language = null)
        {
            Option3 = option3;
            Language = language;
        }

        public bool? Option3 { get; set; }
        public LanguageEnum? Language { get; set; }
    }
}
