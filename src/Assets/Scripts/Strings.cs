/*
 * Holds UI text in English and Portuguese and picks images per language from Resources. The static
 * constructor fills a map from level names to tip ids and builds one dictionary object per
 * supported SystemLanguage. Text lookups go through Application.systemLanguage and fall back to
 * English when the language or the entry is missing. The resource loaders use the current
 * language's suffix to look for a replacement under Localization/<suffix>/, and fall back to the
 * given path or asset when none exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class Strings {

    public enum Id {
        MENU_PLAY_BTN,
        SPLASH_SCREEN,
        STORE_RESTORE_BTN,
        BACK_BTN,
        REQUEST_RESTORE_MSG,
        GOLDEN_BALL_AVAIL_MSG,

        GOAL_TIP_1,
        GOAL_TIP_6,
        GOAL_TIP_7,
        GOAL_TIP_10,
        GOAL_TIP_14,
        GOAL_TIP_17,
        GOAL_TIP_19,
        GOAL_TIP_23,
        GOAL_TIP_24,
        GOAL_TIP_28,
        GOAL_TIP_29,
        GOAL_TIP_30,
        GOAL_TIP_33,
        GOAL_TIP_36,
        GOAL_TIP_39,
        GOAL_TIP_42,
        GOAL_TIP_44,
        GOAL_TIP_51,
        GOAL_TIP_52
    };

    /// <summary>
    /// Only English and Portuguese are added. The English entry must exist, because every text
    /// lookup falls back to it.
    /// </summary>
    static Dictionary<SystemLanguage, Language> dictionaries;

    private abstract class Language {
        /// <summary>
        /// Each Id may be added once per language. Dictionary.Add throws on a duplicate, and here
        /// that throw would happen inside the static constructor.
        /// </summary>
        protected Dictionary<Id, string> strings;
        public abstract void populateDict();

        private string sufix = string.Empty;

        /// <summary>
        /// strings is created before populateDict runs, because the subclass override fills it
        /// during this base constructor, before any subclass constructor body runs.
        /// </summary>
        public Language(string sufix) {
            this.sufix = sufix;
            this.strings = new Dictionary<Id, string>();
            this.populateDict();
        }

        /// <summary>
        /// Returns null, not an empty string, for an Id this language lacks; the caller treats null
        /// as the signal to fall back.
        /// </summary>
        public string getString(Id id){
            if(strings.ContainsKey(id)){
                return strings[id];
            }
            return null;
        }

        public string GetLanguageSufix() {
            return sufix;
        }
    }

    private class English : Language {

        /// <summary>
        /// An empty suffix makes the resource loaders use the default assets unchanged.
        /// </summary>
        public English() : base (string.Empty){}

        public override void populateDict(){
            strings.Add(Id.MENU_PLAY_BTN, "PLAY");
            strings.Add(Id.SPLASH_SCREEN, "PRESENTS");
            strings.Add(Id.STORE_RESTORE_BTN, "RESTORE");
            strings.Add(Id.BACK_BTN, "BACK");
            strings.Add(Id.REQUEST_RESTORE_MSG, "The restore request is being processed!");
            strings.Add(Id.GOLDEN_BALL_AVAIL_MSG, "Golden Ball is now available on gameplay!");
            strings.Add(Id.GOAL_TIP_1, "TIP: KICK TO SCORE");
            strings.Add(Id.GOAL_TIP_6, "TIP: DROP AT LEAST 10 BOTTLES");
            strings.Add(Id.GOAL_TIP_7, "TIP: INSIDE THE CART - USE CHIP SHOT");
            strings.Add(Id.GOAL_TIP_10, "TIP: HIT AND DROP");
            strings.Add(Id.GOAL_TIP_14, "TIP: KICK FASTER THAN 85");
            strings.Add(Id.GOAL_TIP_17, "TIP: INSIDE");
            strings.Add(Id.GOAL_TIP_19, "TIP: DROP BOTTLES BY HITTING THE TIRE");
            strings.Add(Id.GOAL_TIP_23, "TIP: INSIDE THE WINDOW");
            strings.Add(Id.GOAL_TIP_24, "TIP: EXPLODE AT LEAST 5");
            strings.Add(Id.GOAL_TIP_28, "TIP: BASKET AND SLIP - USE CHIP SHOT");
            strings.Add(Id.GOAL_TIP_29, "TIP: INSIDE THE CART");
            strings.Add(Id.GOAL_TIP_30, "TIP: DROP THE BARREL");
            strings.Add(Id.GOAL_TIP_33, "TIP: HIT THE CART WITH THE PLAYER");
            strings.Add(Id.GOAL_TIP_36, "TIP: PASS TO THE PLAYER TO SCORE");
            strings.Add(Id.GOAL_TIP_39, "TIP: HIT ONE PLAYER");
            strings.Add(Id.GOAL_TIP_42, "TIP: HIT THE TOP BAR");
            strings.Add(Id.GOAL_TIP_44, "TIP: DROP BOTH");
            strings.Add(Id.GOAL_TIP_51, "TIP: EXPLODE BOTH BALLOONS");
            strings.Add(Id.GOAL_TIP_52, "TIP: DROP ALL THE DOMINOS");
        }
    }

    private class Portuguese : Language {

        /// <summary>
        /// The suffix names the Localization/pt/ folder that the resource loaders search for
        /// Portuguese replacement images.
        /// </summary>
        public Portuguese() : base ("pt"){}

        public override void populateDict(){
            strings.Add(Id.MENU_PLAY_BTN, "JOGAR");
            strings.Add(Id.SPLASH_SCREEN, "APRESENTA");
            strings.Add(Id.STORE_RESTORE_BTN, "RESTAURAR");
            strings.Add(Id.BACK_BTN, "VOLTAR");
            strings.Add(Id.REQUEST_RESTORE_MSG, "Seu pedido está sendo processado!");
            strings.Add(Id.GOLDEN_BALL_AVAIL_MSG, "A Bola de Ouro está disponível no jogo! Obrigado!");
            strings.Add(Id.GOAL_TIP_1, "DICA: CHUTE PARA FAZER O GOL!");
            strings.Add(Id.GOAL_TIP_6, "DICA: DERRUBE PELO MENOS 10 GARRAFAS");
            strings.Add(Id.GOAL_TIP_7, "DICA: JOGUE DENTRO DO CARRINHO COM CAVADINHA");
            strings.Add(Id.GOAL_TIP_10, "DICA: ACERTE E DERRUBE O PNEU");
            strings.Add(Id.GOAL_TIP_14, "DICA: CHUTE ACIMA DE 85 KM/H");
            strings.Add(Id.GOAL_TIP_17, "DICA: JOGUE DENTRO DA CAÇAMBA");
            strings.Add(Id.GOAL_TIP_19, "DICA: DERRUBE GARRAFAS COM O PNEU");
            strings.Add(Id.GOAL_TIP_23, "DICA: ACERTE DENTRO DA JANELA");
            strings.Add(Id.GOAL_TIP_24, "DICA: EXPLODA PELO MENOS 5");
            strings.Add(Id.GOAL_TIP_28, "DICA: ENCESTE E ESCORREGUE COM CAVADINHA");
            strings.Add(Id.GOAL_TIP_29, "DICA: JOGUE DENTRO DO CARRINHO");
            strings.Add(Id.GOAL_TIP_30, "DICA: DERRUBE O BARRIL");
            strings.Add(Id.GOAL_TIP_33, "DICA: ACERTE O CARRINHO COM O JOGADOR");
            strings.Add(Id.GOAL_TIP_36, "DICA: PASSE PARA O JOGADOR FAZER O GOL");
            strings.Add(Id.GOAL_TIP_39, "DICA: ACERTE UM JOGADOR");
            strings.Add(Id.GOAL_TIP_42, "DICA: ACERTE O TRAVESSÃO");
            strings.Add(Id.GOAL_TIP_44, "DICA: DERRUBE AS DUAS TVS");
            strings.Add(Id.GOAL_TIP_51, "DICA: EXPLODA OS DOIS");
            strings.Add(Id.GOAL_TIP_52, "DICA: DERRUBE TODOS OS DOMINÓS");
        }
    }

    /// <summary>
    /// Level names must match exactly, including case, for a tip to be found.
    /// </summary>
    private static Dictionary<string, Id> levelTipsMap;

    static Strings() {
        dictionaries = new Dictionary<SystemLanguage, Language>();
        levelTipsMap = new Dictionary<string, Id>();

        levelTipsMap.Add("001_goal", Id.GOAL_TIP_1);
        levelTipsMap.Add("006_shelfes_with_bottles", Id.GOAL_TIP_6);
        levelTipsMap.Add("007_shopping_cart", Id.GOAL_TIP_7);
        levelTipsMap.Add("010_tire_pile", Id.GOAL_TIP_10);
        levelTipsMap.Add("014_speed_trap", Id.GOAL_TIP_14);
        levelTipsMap.Add("017_car_back", Id.GOAL_TIP_17);
        levelTipsMap.Add("019_tire_chain", Id.GOAL_TIP_19);
        levelTipsMap.Add("023_ball_through_window", Id.GOAL_TIP_23);
        levelTipsMap.Add("024_balloons", Id.GOAL_TIP_24);
        levelTipsMap.Add("028_basket_on_dogs_house", Id.GOAL_TIP_28);
        levelTipsMap.Add("029_moving_cart", Id.GOAL_TIP_29);
        levelTipsMap.Add("030_paint_barrel", Id.GOAL_TIP_30);
        levelTipsMap.Add("033_carousel", Id.GOAL_TIP_33);
        levelTipsMap.Add("036_header_on_goal", Id.GOAL_TIP_36);
        levelTipsMap.Add("039_hidden_models_simple", Id.GOAL_TIP_39);
        levelTipsMap.Add("042_hit_the_bar", Id.GOAL_TIP_42);
        levelTipsMap.Add("044_tvs_on_walls", Id.GOAL_TIP_44);
        levelTipsMap.Add("051_flying_car", Id.GOAL_TIP_51);
        levelTipsMap.Add("052_domino", Id.GOAL_TIP_52);


        // If any Add in this constructor throws, the type fails to initialize and every later use
        // of Strings throws.
        dictionaries.Add(SystemLanguage.English, new English());
        dictionaries.Add(SystemLanguage.Portuguese, new Portuguese());
    }

    public static string getLocalizedString(Id id, SystemLanguage lang) {

        string str = null;

        // For example, with Spanish as the system language there is no dictionary, so str stays
        // null and English supplies "PLAY" for MENU_PLAY_BTN.
        if(dictionaries.ContainsKey(lang)){
            str = dictionaries[lang].getString(id);
        }

        // Also covers a supported language that lacks the Id. If English lacks it too, the result
        // is null.
        if(str == null){
            str = dictionaries[SystemLanguage.English].getString(id);
        }

        return str;
    }

    public static string getLocalizedString(Id id) {
        return Strings.getLocalizedString(id, Application.systemLanguage);
    }

    public static string getLocalizedLevelTip(string levelName) {
        // Levels without a tip get an empty string rather than null.
        if(levelTipsMap.ContainsKey(levelName)){
            return Strings.getLocalizedString(levelTipsMap[levelName], Application.systemLanguage);
        }

        return string.Empty;
    }

    public static string GetLocalizedSufix() {
        string localizationSufix = string.Empty;

        SystemLanguage systemLanguage = Application.systemLanguage;

        // Unsupported languages and English both give an empty suffix.
        if(dictionaries.ContainsKey(systemLanguage)){
            string sufix = dictionaries[systemLanguage].GetLanguageSufix();
            if (sufix != null) {
                localizationSufix = sufix;
            }
        }

        return localizationSufix;
    }

    public static UnityEngine.Object LoadLocalizedResource (string resourceName, Type systemTypeInstance) {

        string localeSufix = Strings.GetLocalizedSufix();

        // With no suffix, the path is loaded as given and the localized lookup is skipped.
        if (localeSufix == null || localeSufix.Length <= 0) {
            return Resources.Load(resourceName, systemTypeInstance);
        }

        UnityEngine.Object resource = null;
        string localizedResourceName = "Localization/" + localeSufix + "/";
        
        // Only the file name after the last slash is kept, so localized images sit flat in one
        // folder per language. For example,
        // "Images/Popup/Facebook/Dialogue_0004_Share_Tag-your-friend" becomes
        // "Localization/pt/Dialogue_0004_Share_Tag-your-friend". Two resources with the same file
        // name in different folders therefore share one localized path.
        int pos = resourceName.LastIndexOf("/");

        // A path with no slash (pos -1) or with only a leading slash (pos 0) skips the localized
        // lookup.
        if (pos > 0){
            localizedResourceName += resourceName.Substring(pos + 1);
            resource = Resources.Load(localizedResourceName, systemTypeInstance);
        }

        // Falls back to the original path when no localized version loaded. If that path is
        // missing too, Resources.Load returns null.
        if (resource == null) {
            resource = Resources.Load(resourceName, systemTypeInstance);
        }
        
        return resource;
    }

    /// <summary>
    /// Looks for a localized asset with the same name as an already loaded default, and returns it
    /// instead when one is found. With forceUnload the default is then unloaded, so the caller must
    /// use the returned object from then on.
    /// </summary>
    public static UnityEngine.Object LoadLocalizedResource(UnityEngine.Object defaultResource, bool forceUnload) {

        if (defaultResource == null) {
            return null;
        }

        UnityEngine.Object finalResource = defaultResource;

        string localeSufix = Strings.GetLocalizedSufix();

        if (localeSufix != null && localeSufix.Length > 0) {
            string localizedResourceName = "Localization/" + localeSufix + "/" + defaultResource.name;
            // Loaded without a type, so any asset at that path is returned whatever its type.
            UnityEngine.Object localizedResource = Resources.Load(localizedResourceName);

            if (localizedResource != null) {
                if (forceUnload) {
                    Resources.UnloadAsset(defaultResource);
                }

                finalResource = localizedResource;
                defaultResource = null;
            }
        }

        return finalResource;
    }

    /// <summary>
    /// Keeps the default asset loaded even when a localized one replaces it.
    /// </summary>
    public static UnityEngine.Object LoadLocalizedResource(UnityEngine.Object defaultResource) {
        return Strings.LoadLocalizedResource(defaultResource, false);
    }
}
