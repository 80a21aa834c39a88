/*
 * Applies localized strings to UI Text components by position, and holds the translation table
 * they come from. Languages keeps a static dictionary from SystemLanguage to a string array for
 * English, Spanish and Portuguese. The three arrays are parallel: each has 38 entries, and the
 * same index means the same phrase in every language. For example, index 12 is "yes", "si" or
 * "se". LanguageManager reads StaticVars.allStrings, not the dictionary, and copies entry i into
 * allText[i]. Some entries carry Unity rich-text tags that make trailing punctuation bold and
 * larger, and one entry is a format string with three placeholders.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The order of allText must match the phrase order of the arrays, because the text is assigned
/// purely by index.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public Text[] allText;
    public string[] texts;

    /// <summary>
    /// Runs once when the component loads, so text changed later in StaticVars.allStrings does not
    /// reach these labels.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < allText.Length; i++)
        {
            // StaticVars.allStrings must have at least allText.Length entries, or this indexing
            // throws. A null slot in allText throws as well.
            allText[i].text = StaticVars.allStrings[i];
        }
    }
}
/// <summary>
/// Holds only static members, so it serves as a namespace for the translation table rather than as
/// a value type.
/// </summary>
public struct Languages
{
    /// <summary>
    /// Index 33 in every array is the share-message format string, which takes {0}, {1} and {2}.
    /// Indices 34 to 37 follow it, making 38 entries in total.
    /// </summary>
    public static int STARTPOINT = 33;

    /// <summary>
    /// Runs once, before the first access to STARTPOINT or dic, so the table is built before
    /// anything reads it.
    /// </summary>
    static Languages()
    {
        // Adding a phrase means inserting it at the same index in all three arrays. Otherwise
        // every later index shifts out of step between languages. Any String.Format call on entry
        // 33 must supply three arguments.
        dic = new System.Collections.Generic.Dictionary<SystemLanguage, string[]>()
        {
            {
                SystemLanguage.English, new []
                {
                   "game over",
                    "continue",
                    "get",
                    "retry",
                    "retry",
                    "settings",
                    "music",
                    "sounds",
                    "language",
                    "mystery box",
                    "shop",
                    "close the game<size=35><b>?</b></size>",
                    "yes",
                    "no",
                    "tutorial",
                    "tap now",
                    "skip",
                    "english",
                    "spanish",
                    "portuguese",
                    "language",
                    "recieve notifications<size=30><b>?</b></size>",
                    "you will be notified when a new gift is available for you<size=25><b>!</b></size>"
                    ,"yes",
                    "no",
                    "rate us",
                    "Do you want to rate this game<size=25><b>?</b></size>",
                    "yes",
                    "no",
                    "restore purchases",
                    "notifications",
                    "no ads",
                    "try",
                    "I had score {0} in #MonkeyRope and my best {1} {2}\n\nDownload it from http://game-download.example",
                     "was","is",
                     "You have a gift!","Monkeys miss you :("
                }
            },
            {
                SystemLanguage.Spanish, new []
                {
                     "game over",
                    "continuar",
                    "obtener",
                     "reintentar",
                     "reintentar",
                    "configuracion",
                    "musica",
                    "sonidos",
                    "idioma",
                    "caja misteriosa",
                    "tienda",
                    "cerrar el juego<size=35><b>?</b></size>",
                    "si",
                    "no",
                    "tutorial",
                    "toca ahora",
                    "saltar",
                    "ingles",
                    "espanol",
                    "portugues",
                    "idioma",
                    "recibir notificaciones<size=30><b>?</b></size>",
                    "seras notificado cuando un nuevo regalo este disponible para ti<size=25><b>!</b></size>",
                     "si",
                    "no",
                    "calificanos",
                    "quieres calificar este juego<size=25><b>?</b></size>",
                    "si",
                    "no",
                    "restaurar compras",
                    "notificaciones",
                    "quitar anuncios",
                    "probar",
                    "He puntuado {0} en #MonkeyRope y mi mejor puntaje {1} {2}\n\nPuedes descargarlo desde http://game-download.example",
                         "era","es",



                    "Tienes un regalo!","Los monos te extrañan :("
                }
            },
            {
                     SystemLanguage.Portuguese, new []
                {
                     "game over",
                    "continuar",
                    "obter",
                     "tentar novamente",
                     "tentar novamente",
                    "configuracao",
                    "musica",
                    "sons",
                    "lingua",
                    "caixa de misterio",
                    "loja",
                    "Faco para fechar o jogo<size=35><b>?</b></size>",
                    "se",
                    "nao",
                    "tutorial",
                    "jogar agora",
                    "saltar",
                    "Ingles",
                    "espanhol",
                    "portugues",
                    "lingua",
                    "Posso receber notificacoes<size=30><b>?</b></size>",
                    "voce sera notificado quando um novo presente esta disponivel para voce<size=25><b>!</b></size>",
                     "se",
                    "nao",
                    "Comente nos",
                    "Voce classificaria este jogo<size=25><b>?</b></size>",
                    "se",
                    "nao",
                    "restaurar compras",
                    "notificacoes",
                    "remover os anuncios",
                    "tentar",
                    "Eu marcou {0} em #MonkeyRope e minha melhor pontuação {1} {2}\n\nVocê pode baixá-lo http://game-download.example",
                         "foi de","é",


                    "Você tem um presente!","O macacos sentem muitas saudades de você :("
                }
            }
        };
    }

    /// <summary>
    /// Holds only English, Spanish and Portuguese, so a lookup keyed by any other SystemLanguage
    /// must be handled by the caller.
    /// </summary>
    public static System.Collections.Generic.Dictionary<SystemLanguage, string[]> dic;
}
