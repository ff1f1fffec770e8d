/*
 * Shows a help page about sharing data with other users in one of twelve language codes, by
 * passing a localized text to the pE.Pages.Help component. Each time parameters are set,
 * OnParametersSetAsync waits 30 ms and then settles on a language code. A non-blank Language is
 * kept. Otherwise the app state's selected language is used, then a value stored under a
 * per-application key and read through the platform service, and EN as the last resort. A switch
 * on that code fills the private Body field, and BuildRenderTree passes Body and Language to Help.
 * Because the method awaits before Body is set, Help can render once with the empty initial Body
 * and again after the text is assigned.
 */
#pragma warning disable 1591

namespace Shared.Pages.Help
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Authorization;
    using global::Microsoft.AspNetCore.Components.Web;
    using global::Microsoft.JSInterop;
    using global::nortetix.UI.Services;
    using global::pE.Services.AppState;
    using global::pE.Services.GlobalState;
    using global::pE.Services.Platform;
    using global::pE.Services.SqlClient;
    using global::pE.Utility;
    using Shared;
    
    
    #line hidden
    #line 1 ".\Pages\Help\HelpSharing.razor"
    using static System.Runtime.InteropServices.JavaScript.JSType;

    #line default
    #line hidden
    #line 2 ".\Pages\Help\HelpSharing.razor"
    using Microsoft.AspNetCore.Components.Rendering;

    #line default
    #line hidden
    #line 3 ".\Pages\Help\HelpSharing.razor"
    using Microsoft.AspNetCore.Components.Routing;

    #line default
    #line hidden
    #line 4 ".\Pages\Help\HelpSharing.razor"
    using Microsoft.AspNetCore.Components.Web;

    #line default
    #line hidden
    #line 5 ".\Pages\Help\HelpSharing.razor"
    using static Microsoft.AspNetCore.Components.Web.RenderMode;

    #line default
    #line hidden
    #line 6 ".\Pages\Help\HelpSharing.razor"
    using Microsoft.AspNetCore.Components.Authorization;

    #line default
    #line hidden
    #line 7 ".\Pages\Help\HelpSharing.razor"
    using Shared;

    #line default
    #line hidden
    #line 8 ".\Pages\Help\HelpSharing.razor"
    using pE.Pages;

    #line default
    #line hidden
    #line 9 ".\Pages\Help\HelpSharing.razor"
    using pE.Services.GlobalState;

    #line default
    #line hidden
    #line 10 ".\Pages\Help\HelpSharing.razor"
    using nortetix.UI.Services;

    #line default
    #line hidden
    #line 11 ".\Pages\Help\HelpSharing.razor"
    using pE.Utility;

    #line default
    #line hidden
    #line 12 ".\Pages\Help\HelpSharing.razor"

    #line default
    #line hidden
    #line 13 ".\Pages\Help\HelpSharing.razor"
    using System.Resources;

    #line default
    #line hidden
    #line 14 ".\Pages\Help\HelpSharing.razor"

    #line default
    #line hidden
    #line 15 ".\Pages\Help\HelpSharing.razor"
    using pE.Services.AppState;

    #line default
    #line hidden

    #line 1 ".\Pages\Help\HelpSharing.razor"
    using pE.Services.Platform;

    #line default
    #line hidden
    #line 2 ".\Pages\Help\HelpSharing.razor"
    using pE.Services.LocalStorage;

    #line default
    #line hidden

    #line 1 ".\Pages\Help\HelpSharing.razor"
    using nortetix.UI.Services;

    #line default
    #line hidden

    #line 1 ".\Pages\Help\HelpSharing.razor"
    using pE.Services.SqlClient;

    #line default
    #line hidden
    
    /// <summary>
    /// Has no markup of its own: everything visible comes from Help, and this class only chooses
    /// the text and the language code Help receives. All four injected services are used only
    /// inside OnParametersSetAsync, and only while a missing language code is being resolved.
    /// </summary>
    public class HelpSharing : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        /// <summary>
        /// Emits a single Help component with DocumentBody bound to Body and Language bound to
        /// Language. Both values are read at render time, so Help sees whatever
        /// OnParametersSetAsync has set so far. On the render that ComponentBase makes while that
        /// method is still awaiting, Body can still be the empty initial string.
        /// </summary>
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The sequence numbers 0, 1 and 2 are fixed constants. They let the renderer match
            // this Help frame and its two attributes from one render to the next, so it updates
            // the existing Help instead of replacing it.
            __builder.OpenComponent<global::pE.Pages.Help>(0);
            // The name string must match a parameter that Help declares, because Blazor fails when
            // it sets a parameter name the target component does not declare. Body changes only in
            // the switch, so later renders pass the same text again until a different code matches
            // a case.
            __builder.AddComponentParameter(1, "DocumentBody", 
#nullable restore
#line 39 ".\Pages\Help\HelpSharing.razor"
                             Body

#line default
#line hidden
#nullable disable
            );
            // During the render that happens while OnParametersSetAsync is still in its 30 ms
            // delay, this can still be blank. Once the method finishes, it holds the resolved
            // code, for example EN when neither the app state nor the stored value supplied one.
            __builder.AddComponentParameter(2, "Language", 
#nullable restore
#line 39 ".\Pages\Help\HelpSharing.razor"
                                            Language

#line default
#line hidden
#nullable disable
            );
            // Ends the Help frame. Both attributes are added between OpenComponent and
            // CloseComponent, which is what makes them belong to this component.
            __builder.CloseComponent();
        }
        #pragma warning restore 1998
#nullable restore
#line 17 ".\Pages\Help\HelpSharing.razor"
       
    /// <summary>
    /// The platform base
    /// </summary>
    [Inject]
    protected IPlatformBase _platform { get; set; }

    /// <summary>
    /// The global state
    /// </summary>
    [Inject]
    private IGlobalStateBase _globalState { get; set; }

    /// <summary>
    /// The application state
    /// </summary>
    [Inject]
    private IAppStateBase _appState { get; set; }

    /// <summary>
    /// The message box service
    /// </summary>
    [Inject]
    private IMessageBoxService _messageBoxService { get; set; }

    /// <summary>
    /// Gets or sets the language.
    /// </summary>
    /// <value>The language.</value>
    public string Language { get; set; }
    
    /// <summary>
    /// On parameters set as an asynchronous operation.
    /// </summary>
    /// <returns>A Task.</returns>
    protected override async Task OnParametersSetAsync()
    {
        //wait for parameter settings
        await Task.Delay(30);

        //define language
        if (string.IsNullOrWhiteSpace(Language))
        {
            // This lookup runs only when Language is null, empty or whitespace only, so a value of
            // "  " also triggers it. Once a code has been assigned, it stays in the property, and
            // later parameter sets skip the lookup while still paying the 30 ms delay. The app
            // state is checked first, so a language already chosen in the running app wins and no
            // storage read happens.
            if (_appState.HasSelectedLanguage())
            {
                //use app language e.g. login language
                Language = _appState.SelectedLanguage;
            }
            else
            {
                //set the language from local storage
                ScalarModel scalarModel = await _platform.GetAsync(_globalState.LocalStorage.language + Appl.ApplicationName);

                // The stored value is accepted only when all three conditions hold: a result came
                // back, its out_err is null or empty, and out_value_str is non-empty. For example,
                // a result with out_value_str "DE" and no error sets Language to DE. The same
                // value together with any error text is rejected and falls to the else branch.
                if (scalarModel != null && string.IsNullOrEmpty(scalarModel.out_err) && !string.IsNullOrEmpty(scalarModel.out_value_str))
                {
                    // The stored string is used as is, with no trimming or case change, so it must
                    // equal a case label exactly for Body to be filled. A stored "de" or "DE "
                    // leaves Body unchanged.
                    Language = scalarModel.out_value_str;
                }
                else
                {
                    //error handling
                    if (scalarModel != null && !string.IsNullOrEmpty(scalarModel.out_err))
                    {
                        // A message box appears only when the platform returned an error text; a
                        // null result, or an empty value without an error, falls to EN silently.
                        // The title falls back to the literal Error when the translation is null.
                        // The message is the translated default error text, a space and out_err.
                        // This await completes before Language is set, so Body is filled only
                        // after the call returns.
                        await _messageBoxService.ShowOkAsync(_appState?.T("Error") ?? "Error", _appState?.T(Appl.DefaultErrorText) + " " + scalarModel.out_err);
                    }

                    //when null, no user is logged in, default language is English
                    Language = "EN";
                }
            }
        }
        
        // The switch compares the code as an ordinal, case-sensitive string. A code with no case,
        // such as en or EN-US, matches nothing and Body keeps its previous value, which is the
        // empty initial string on a first pass. Help still receives the unmatched Language.
        switch (Language)
        {
            // Each case assigns one complete text and then breaks. All twelve texts share the same
            // four numbered sections, the same three image paths in the same order and the same
            // closing manual link line. A change to that structure therefore has to be repeated in
            // every case.
            case "EN":
                // This is a verbatim string, so its line breaks are part of the text and it begins
                // with a newline. The <b> tags and the _content/Shared/img paths are passed to
                // Help unchanged inside the text. The manual link is built from
                // Appl.ApplicationName and Language. For an application name of X and a
                // language of DE, the path ends in X/XUserGuide_DE.pdf.
                Body = @"
1. Sharing (Data Sharing):
- The Sharing form is used to define a base of users with whom data is intended to be shared.
- Once a user is listed here, they can be selected for a specific To-Do entry under the Sharing option.
- The selected user automatically receives full access to that To-Do entry (including modification rights), as if it were their own.

2. Searching and Adding Users:
- Since the app does not store readable personal data (like email addresses), user identification is done exclusively via the <b>Alias Name</b>.
- The Alias Name must have been previously set up by the respective user in their profile and must be unique.
- Searching for another user is done via the search field in the Sharing form, using their Alias Name.
- After a successful search, the user's stored profile picture will be displayed.
_content/Shared/img/video_SharingNewUser.gif

3. Sharing Request:
- After finding the desired user, a <b>Sharing Request</b> can be sent to them.
- The other user can accept or reject this request within their app, preventing repeated unwanted applications.
- Once a sharing request is accepted, data can be shared in both directions.
_content/Shared/img/video_SharingAccept.gif

4. Sharing Data and Ending Access:
- Data sharing is not automatic upon request acceptance; you must separately activate sharing for the specific To-Do entry under its Sharing option.
- A Sharing entry can be deleted unilaterally at any time by either party.
- By deleting the entry, the previously shared To-Do items will no longer be displayed to the other person.
_content/Shared/img/video_SharingTodo.gif

Note
A detailed description of the application can be found in our linked user manual
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                // C# does not allow one case section with statements to fall through into the
                // next, so every case ends with its own break.
                break;

            // German. Its image path lines are identical to the English ones because they name
            // files rather than prose; only the sentences around them and the note heading change.
            case "DE":
                // Like every text, this string closes with the link line followed by a line break
                // before the closing quote, so Body always ends with a newline. The line breaks
                // inside a verbatim string are those of the source file, so Help receives whatever
                // line endings this file is saved with.
                Body = @"
1. Sharing (Datenfreigabe):
- Das Sharing-Formular dient dazu, eine Basis von Benutzern zu definieren, mit denen Daten geteilt werden sollen.
- Sobald ein Benutzer hier aufgelistet ist, kann er für einen bestimmten To-Do-Eintrag unter der Sharing-Option ausgewählt werden.
- Der ausgewählte Benutzer erhält automatisch vollen Zugriff auf diesen To-Do-Eintrag (inklusive Änderungsrechte), als ob es sein eigener wäre.

2. Suche und Hinzufügen von Benutzern:
- Da die App keine lesbaren personenbezogenen Daten (wie E-Mail-Adressen) speichert, erfolgt die Benutzeridentifikation ausschließlich über den <b>Alias-Namen</b>.
- Der Alias-Name muss vom jeweiligen Benutzer zuvor im Profil angelegt worden sein und muss eindeutig sein.
- Die Suche nach einem anderen Benutzer erfolgt über das Suchfeld im Sharing-Formular mittels seines Alias-Namens.
- Nach erfolgreicher Suche wird das gespeicherte Profilbild des Benutzers angezeigt.
_content/Shared/img/video_SharingNewUser.gif

3. Sharing-Anfrage:
- Nachdem der gewünschte Benutzer gefunden wurde, kann ihm eine <b>Sharing-Anfrage</b> gesendet werden.
- Der andere Benutzer kann diese Anfrage in seiner App annehmen oder ablehnen, um wiederholte unerwünschte Anfragen zu verhindern.
- Sobald eine Sharing-Anfrage angenommen wurde, können Daten in beide Richtungen geteilt werden.
_content/Shared/img/video_SharingAccept.gif

4. Daten teilen und Zugriff beenden:
- Das Teilen von Daten erfolgt nicht automatisch nach Annahme der Anfrage; die Freigabe muss separat für den jeweiligen To-Do-Eintrag unter seiner Sharing-Option aktiviert werden.
- Ein Sharing-Eintrag kann jederzeit einseitig von einer der beiden Parteien gelöscht werden.
- Durch Löschen des Eintrags werden die zuvor geteilten To-Do-Einträge dem anderen nicht mehr angezeigt.
_content/Shared/img/video_SharingTodo.gif

Hinweis
Eine detaillierte Beschreibung der Anwendung finden Sie in unserem verlinkten Benutzerhandbuch
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                break;

            // French. The headings put a space before each colon. The apostrophes need no escaping
            // in a verbatim string; only a double quote would have to be written twice.
            case "FR":
                Body = @"
1. Partage (Partage de données) :
- Le formulaire Partage sert à définir une base d'utilisateurs avec lesquels les données sont destinées à être partagées.
- Dès qu'un utilisateur est listé ici, il peut être sélectionné pour une entrée To-Do spécifique sous l'option Partage.
- L'utilisateur sélectionné reçoit automatiquement un accès complet à cette entrée To-Do (y compris les droits de modification), comme s'il s'agissait de la sienne.

2. Recherche et ajout d'utilisateurs :
- Comme l'application ne stocke pas de données personnelles lisibles (comme les adresses e-mail), l'identification des utilisateurs se fait exclusivement via le <b>Nom d'alias</b>.
- Le Nom d'alias doit avoir été préalablement défini par l'utilisateur concerné dans son profil et doit être unique.
- La recherche d'un autre utilisateur se fait via le champ de recherche dans le formulaire Partage, en utilisant son Nom d'alias.
- Après une recherche réussie, l'image de profil stockée de l'utilisateur s'affiche.
_content/Shared/img/video_SharingNewUser.gif

3. Demande de partage :
- Après avoir trouvé l'utilisateur souhaité, une <b>Demande de partage</b> peut lui être envoyée.
- L'autre utilisateur peut accepter ou refuser cette demande dans son application, évitant ainsi des demandes répétées non désirées.
- Une fois une demande de partage acceptée, les données peuvent être partagées dans les deux sens.
_content/Shared/img/video_SharingAccept.gif

4. Partage de données et fin d'accès :
- Le partage de données n'est pas automatique après acceptation de la demande ; il faut activer séparément le partage pour l'entrée To-Do concernée sous son option Partage.
- Une entrée Partage peut être supprimée unilatéralement à tout moment par l'une des deux parties.
- En supprimant l'entrée, les éléments To-Do précédemment partagés ne seront plus affichés à l'autre personne.
_content/Shared/img/video_SharingTodo.gif

Note
Une description détaillée de l'application se trouve dans notre manuel utilisateur lié
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                break;

            case "IT":
                Body = @"
1. Condivisione (Condivisione dati):
- Il modulo Condivisione serve a definire una base di utenti con cui si intende condividere i dati.
- Una volta che un utente è elencato qui, può essere selezionato per una specifica voce To-Do sotto l'opzione Condivisione.
- L'utente selezionato riceve automaticamente accesso completo a quella voce To-Do (inclusi i diritti di modifica), come se fosse la propria.

2. Ricerca e aggiunta di utenti:
- Poiché l'app non memorizza dati personali leggibili (come indirizzi e-mail), l'identificazione dell'utente avviene esclusivamente tramite il <b>Nome alias</b>.
- Il Nome alias deve essere stato precedentemente impostato dall'utente rispettivo nel suo profilo e deve essere unico.
- La ricerca di un altro utente avviene tramite il campo di ricerca nel modulo Condivisione, utilizzando il suo Nome alias.
- Dopo una ricerca riuscita, viene visualizzata l'immagine del profilo memorizzata dell'utente.
_content/Shared/img/video_SharingNewUser.gif

3. Richiesta di condivisione:
- Dopo aver trovato l'utente desiderato, è possibile inviargli una <b>Richiesta di condivisione</b>.
- L'altro utente può accettare o rifiutare questa richiesta nella sua app, impedendo così richieste ripetute indesiderate.
- Una volta accettata una richiesta di condivisione, i dati possono essere condivisi in entrambe le direzioni.
_content/Shared/img/video_SharingAccept.gif

4. Condivisione dati e termine dell'accesso:
- La condivisione dei dati non è automatica dopo l'accettazione della richiesta; deve essere attivata separatamente per la specifica voce To-Do sotto la sua opzione Condivisione.
- Una voce di Condivisione può essere eliminata unilateralmente in qualsiasi momento da una delle due parti.
- Eliminando la voce, le voci To-Do precedentemente condivise non saranno più visualizzate all'altra persona.
_content/Shared/img/video_SharingTodo.gif

Nota
Una descrizione dettagliata dell'applicazione si trova nel nostro manuale utente collegato
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                break;

            // Arabic. The text mixes right-to-left script with left-to-right parts: the To-Do
            // term, the <b> tags, the image paths and the link. This code sets no text direction;
            // the string carries only the characters.
            case "AR":
                Body = @"
1. المشاركة (مشاركة البيانات):
- نموذج المشاركة يُستخدم لتحديد قاعدة من المستخدمين الذين يُراد مشاركة البيانات معهم.
- بمجرد إدراج مستخدم هنا، يمكن اختياره لإدخال To-Do معين تحت خيار المشاركة.
- يحصل المستخدم المختار تلقائيًا على وصول كامل إلى إدخال To-Do هذا (بما في ذلك حقوق التعديل)، كأنه ملكه الخاص.

2. البحث وإضافة المستخدمين:
- بما أن التطبيق لا يخزن بيانات شخصية قابلة للقراءة (مثل عناوين البريد الإلكتروني)، يتم تحديد هوية المستخدم حصريًا عبر <b>اسم المستعار</b>.
- يجب أن يكون اسم المستعار قد تم إعداده مسبقًا من قبل المستخدم المعني في ملفه الشخصي ويجب أن يكون فريدًا.
- يتم البحث عن مستخدم آخر عبر حقل البحث في نموذج المشاركة، باستخدام اسم المستعار الخاص به.
- بعد بحث ناجح، يتم عرض صورة الملف الشخصي المخزنة للمستخدم.
_content/Shared/img/video_SharingNewUser.gif

3. طلب المشاركة:
- بعد العثور على المستخدم المطلوب، يمكن إرسال <b>طلب مشاركة</b> إليه.
- يمكن للمستخدم الآخر قبول أو رفض هذا الطلب داخل تطبيقه، لمنع الطلبات غير المرغوب فيها المتكررة.
- بمجرد قبول طلب المشاركة، يمكن مشاركة البيانات في كلا الاتجاهين.
_content/Shared/img/video_SharingAccept.gif

4. مشاركة البيانات وإنهاء الوصول:
- مشاركة البيانات ليست تلقائية بعد قبول الطلب؛ يجب تفعيل المشاركة بشكل منفصل لإدخال To-Do المعني تحت خيار المشاركة الخاص به.
- يمكن حذف إدخال المشاركة من جانب واحد في أي وقت من قبل أي من الطرفين.
- بحذف الإدخال، لن تُعرض إدخالات To-Do المشاركة سابقًا للشخص الآخر.
_content/Shared/img/video_SharingTodo.gif

ملاحظة
وصف مفصل للتطبيق موجود في دليل المستخدم المرتبط لدينا
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                break;

            
            // 中文 (ZH)
            case "ZH":
                // Chinese. The headings use full-width parentheses and colons, while the image
                // path lines and the link stay in plain ASCII so they name the same files and
                // address as the other cases.
                Body = @"
1. 共享（数据共享）：
- 共享表单用于定义打算与之共享数据的用户基础。
- 一旦用户在此列出，即可在共享选项下为特定 To-Do 条目选择他们。
- 被选用户自动获得对该 To-Do 条目的完全访问权限（包括修改权），如同自己的条目。

2. 搜索和添加用户：
- 由于应用不存储可读的个人数据（如电子邮件地址），用户识别仅通过 <b>别名</b> 进行。
- 别名必须由相应用户事先在个人资料中设置，且必须唯一。
- 通过共享表单中的搜索字段使用他们的别名搜索其他用户。
- 搜索成功后，将显示用户存储的个人资料图片。
_content/Shared/img/video_SharingNewUser.gif

3. 共享请求：
- 找到所需用户后，可以向其发送 <b>共享请求</b>。
- 另一用户可以在其应用中接受或拒绝此请求，以防止重复的不想要请求。
- 一旦共享请求被接受，即可双向共享数据。
_content/Shared/img/video_SharingAccept.gif

4. 共享数据和结束访问：
- 请求接受后数据共享不是自动的；必须在相应 To-Do 条目的共享选项下单独激活共享。
- 共享条目可随时由任何一方单方面删除。
- 删除条目后，先前共享的 To-Do 项目将不再向对方显示。
_content/Shared/img/video_SharingTodo.gif

注意
应用的详细描述可在我们链接的用户手册中找到
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                break;

            // हिंदी (HI)
            case "HI":
                // Hindi in Devanagari script. Like the other texts, it keeps the Latin term To-Do
                // inside the localized sentences.
                Body = @"
1. शेयरिंग (डेटा शेयरिंग):
- शेयरिंग फॉर्म का उपयोग उन उपयोगकर्ताओं की आधार बनाने के लिए किया जाता है जिनके साथ डेटा शेयर करने का इरादा है।
- एक बार उपयोगकर्ता यहां लिस्ट हो जाने पर, उन्हें शेयरिंग ऑप्शन के तहत किसी विशिष्ट To-Do एंट्री के लिए चुना जा सकता है।
- चुना गया उपयोगकर्ता स्वचालित रूप से उस To-Do एंट्री तक पूर्ण पहुंच प्राप्त कर लेता है (संशोधन अधिकार सहित), जैसे कि वह उसका अपना हो।

2. उपयोगकर्ताओं की खोज और जोड़ना:
- चूंकि ऐप पढ़ने योग्य व्यक्तिगत डेटा (जैसे ईमेल पते) स्टोर नहीं करता, उपयोगकर्ता पहचान केवल <b>उपनाम</b> के माध्यम से होती है।
- उपनाम को संबंधित उपयोगकर्ता द्वारा पहले प्रोफ़ाइल में सेट किया जाना चाहिए और अद्वितीय होना चाहिए।
- किसी अन्य उपयोगकर्ता की खोज शेयरिंग फॉर्म में सर्च फ़ील्ड के माध्यम से उनके उपनाम का उपयोग करके की जाती है।
- सफल खोज के बाद उपयोगकर्ता का स्टोर किया गया प्रोफ़ाइल चित्र दिखाया जाता है।
_content/Shared/img/video_SharingNewUser.gif

3. शेयरिंग अनुरोध:
- वांछित उपयोगकर्ता मिलने के बाद, उन्हें <b>शेयरिंग अनुरोध</b> भेजा जा सकता है।
- दूसरा उपयोगकर्ता अपनी ऐप में इस अनुरोध को स्वीकार या अस्वीकार कर सकता है, जिससे बार-बार अनचाही अनुरोधों को रोका जा सकता है।
- शेयरिंग अनुरोध स्वीकार होने के बाद डेटा दोनों दिशाओं में शेयर किया जा सकता है।
_content/Shared/img/video_SharingAccept.gif

4. डेटा शेयर करना और पहुंच समाप्त करना:
- अनुरोध स्वीकार होने पर डेटा शेयरिंग स्वचालित नहीं होती; विशिष्ट To-Do एंट्री के लिए उसके शेयरिंग ऑप्शन के तहत अलग से सक्रिय करना पड़ता है।
- शेयरिंग एंट्री को किसी भी समय किसी भी पक्ष द्वारा एकतरफा हटाया जा सकता है।
- एंट्री हटाने से पहले शेयर किए गए To-Do आइटम दूसरे व्यक्ति को नहीं दिखाए जाएंगे।
_content/Shared/img/video_SharingTodo.gif

नोट
एप्लिकेशन का विस्तृत विवरण हमारे लिंक किए गए यूज़र मैनुअल में मिल सकता है
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                break;

            // Español (ES)
            case "ES":
                // Spanish. Because Language equals the case label here, the link names a file
                // ending in UserGuide_ES.pdf.
                Body = @"
1. Compartir (Compartir datos):
- El formulario Compartir se utiliza para definir una base de usuarios con los que se pretende compartir datos.
- Una vez que un usuario está listado aquí, puede seleccionarse para una entrada To-Do específica bajo la opción Compartir.
- El usuario seleccionado recibe automáticamente acceso completo a esa entrada To-Do (incluidos derechos de modificación), como si fuera propia.

2. Búsqueda y adición de usuarios:
- Dado que la app no almacena datos personales legibles (como direcciones de correo electrónico), la identificación de usuarios se realiza exclusivamente mediante el <b>Nombre alias</b>.
- El Nombre alias debe haber sido configurado previamente por el usuario respectivo en su perfil y debe ser único.
- La búsqueda de otro usuario se realiza mediante el campo de búsqueda en el formulario Compartir, utilizando su Nombre alias.
- Tras una búsqueda exitosa, se muestra la imagen de perfil almacenada del usuario.
_content/Shared/img/video_SharingNewUser.gif

3. Solicitud de compartir:
- Tras encontrar al usuario deseado, se le puede enviar una <b>Solicitud de compartir</b>.
- El otro usuario puede aceptar o rechazar esta solicitud en su app, evitando solicitudes repetidas no deseadas.
- Una vez aceptada una solicitud de compartir, los datos pueden compartirse en ambas direcciones.
_content/Shared/img/video_SharingAccept.gif

4. Compartir datos y finalizar acceso:
- El compartir datos no es automático tras la aceptación de la solicitud; debe activarse por separado para la entrada To-Do específica bajo su opción Compartir.
- Una entrada de Compartir puede eliminarse unilateralmente en cualquier momento por cualquiera de las partes.
- Al eliminar la entrada, los elementos To-Do previamente compartidos ya no se mostrarán a la otra persona.
_content/Shared/img/video_SharingTodo.gif

Nota
Una descripción detallada de la aplicación se encuentra en nuestro manual de usuario vinculado
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                break;

            // Indonesian (ID)
            case "ID":
                // Indonesian, selected by the code ID. The link therefore names a file ending in
                // UserGuide_ID.pdf.
                Body = @"
1. Berbagi (Berbagi Data):
- Formulir Berbagi digunakan untuk mendefinisikan basis pengguna dengan siapa data dimaksudkan untuk dibagikan.
- Setelah pengguna terdaftar di sini, mereka dapat dipilih untuk entri To-Do tertentu di bawah opsi Berbagi.
- Pengguna yang dipilih secara otomatis mendapatkan akses penuh ke entri To-Do tersebut (termasuk hak modifikasi), seolah-olah milik mereka sendiri.

2. Pencarian dan Penambahan Pengguna:
- Karena aplikasi tidak menyimpan data pribadi yang dapat dibaca (seperti alamat email), identifikasi pengguna dilakukan secara eksklusif melalui <b>Nama Alias</b>.
- Nama Alias harus telah diatur sebelumnya oleh pengguna yang bersangkutan di profil mereka dan harus unik.
- Pencarian pengguna lain dilakukan melalui bidang pencarian di formulir Berbagi, menggunakan Nama Alias mereka.
- Setelah pencarian berhasil, gambar profil yang disimpan pengguna akan ditampilkan.
_content/Shared/img/video_SharingNewUser.gif

3. Permintaan Berbagi:
- Setelah menemukan pengguna yang diinginkan, <b>Permintaan Berbagi</b> dapat dikirim kepada mereka.
- Pengguna lain dapat menerima atau menolak permintaan ini di aplikasi mereka, mencegah permintaan yang tidak diinginkan berulang.
- Setelah permintaan berbagi diterima, data dapat dibagikan di kedua arah.
_content/Shared/img/video_SharingAccept.gif

4. Berbagi Data dan Mengakhiri Akses:
- Berbagi data tidak otomatis setelah penerimaan permintaan; harus diaktifkan secara terpisah untuk entri To-Do tertentu di bawah opsi Berbagi-nya.
- Entri Berbagi dapat dihapus secara sepihak kapan saja oleh salah satu pihak.
- Dengan menghapus entri, item To-Do yang sebelumnya dibagikan tidak akan lagi ditampilkan kepada orang lain.
_content/Shared/img/video_SharingTodo.gif

Catatan
Deskripsi rinci aplikasi dapat ditemukan di manual pengguna yang tertaut kami
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                break;

            // Português (PT)
            case "PT":
                // Portuguese. This is the only text whose bold term adds the English word Alias in
                // parentheses after the localized name.
                Body = @"
1. Compartilhamento (Compartilhamento de dados):
- O formulário Compartilhamento é usado para definir uma base de usuários com quem você pretende compartilhar dados.
- Assim que um usuário for listado aqui, ele pode ser selecionado para uma entrada To-Do específica na opção Compartilhamento.
- O usuário selecionado recebe automaticamente acesso completo a essa entrada To-Do (incluindo direitos de edição), como se fosse dele próprio.

2. Pesquisa e adição de usuários:
- Como o aplicativo não armazena dados pessoais legíveis (como endereços de e-mail), a identificação do usuário é feita exclusivamente pelo <b>Nome de apelido (Alias)</b>.
- O Nome de apelido deve ter sido configurado previamente pelo usuário respectivo no seu perfil e deve ser único.
- A pesquisa por outro usuário é feita pelo campo de busca no formulário Compartilhamento, usando o Nome de apelido dele.
- Após uma pesquisa bem-sucedida, a imagem de perfil salva do usuário é exibida.
_content/Shared/img/video_SharingNewUser.gif

3. Solicitação de compartilhamento:
- Após encontrar o usuário desejado, você pode enviar uma <b>Solicitação de compartilhamento</b> para ele.
- O outro usuário pode aceitar ou rejeitar essa solicitação no seu app, evitando solicitações repetidas indesejadas.
- Após aceitação de uma solicitação de compartilhamento, os dados podem ser compartilhados nas duas direções.
_content/Shared/img/video_SharingAccept.gif

4. Compartilhamento de dados e fim do acesso:
- O compartilhamento de dados não é automático após a aceitação da solicitação; deve ser ativado separadamente para a entrada To-Do específica na sua opção Compartilhamento.
- Uma entrada de Compartilhamento pode ser excluída unilateralmente a qualquer momento por qualquer uma das partes.
- Ao excluir a entrada, os itens To-Do anteriormente compartilhados deixam de ser exibidos para a outra pessoa.
_content/Shared/img/video_SharingTodo.gif

Nota
Uma descrição detalhada do aplicativo está disponível em nosso manual do usuário vinculado
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                break;

            // Serbian - Latin (SRL)
            case "SRL":
                // SRL and SRC select the same Serbian content, in Latin and in Cyrillic script
                // respectively. Both keep the Latin To-Do and e-mail terms, the image paths and
                // the link unchanged.
                Body = @"
1. Deljenje (Deljenje podataka):
- Formular za deljenje se koristi za definisanje baze korisnika sa kojima se podaci nameravaju deliti.
- Čim se korisnik ovde navede, može se izabrati za određeni To-Do unos pod opcijom Deljenje.
- Izabrani korisnik automatski dobija pun pristup tom To-Do unosu (uključujući prava izmene), kao da je njegov sopstveni.

2. Pretraga i dodavanje korisnika:
- Pošto aplikacija ne čuva čitljive lične podatke (kao e-mail adrese), identifikacija korisnika vrši se isključivo preko <b>Alias imena</b>.
- Alias ime mora prethodno biti postavljeno od strane odgovarajućeg korisnika u njegovom profilu i mora biti jedinstveno.
- Pretraga drugog korisnika vrši se preko polja za pretragu u formularu za deljenje, koristeći njegovo Alias ime.
- Nakon uspešne pretrage prikazuje se sačuvana profilna slika korisnika.
_content/Shared/img/video_SharingNewUser.gif

3. Zahtev za deljenje:
- Nakon pronalaženja željenog korisnika može mu se poslati <b>Zahtev za deljenje</b>.
- Drugi korisnik može prihvatiti ili odbiti ovaj zahtev u svojoj aplikaciji, sprečavajući ponovljene neželjene zahteve.
- Čim se zahtev za deljenje prihvati, podaci se mogu deliti u oba smera.
_content/Shared/img/video_SharingAccept.gif

4. Deljenje podataka i prekid pristupa:
- Deljenje podataka nije automatsko nakon prihvatanja zahteva; mora se posebno aktivirati za određeni To-Do unos pod njegovom opcijom Deljenje.
- Unos deljenja može se obrisati jednostrano u bilo kom trenutku od strane bilo koje strane.
- Brisanjem unosa prethodno deljeni To-Do elementi više se ne prikazuju drugoj osobi.
_content/Shared/img/video_SharingTodo.gif

Napomena
Detaljan opis aplikacije nalazi se u našem povezanom korisničkom priručniku
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                break;

            // Serbian - Cyrillic (SRC)
            case "SRC":
                // Serbian in Cyrillic script, and the last case. The switch has no default branch,
                // so any code not listed in a case leaves Body as it was.
                Body = @"
1. Дељење (Дељење података):
- Формулар за дељење се користи за дефинисање базе корисника са којима се подаци намеравају делити.
- Чим се корисник овде наведе, може се изабрати за одређени To-Do унос под опцијом Дељење.
- Изабрани корисник аутоматски добија пун приступ том To-Do уносу (укључујући права измене), као да је његов сопствени.

2. Претрага и додавање корисника:
- Пошто апликација не чува читљиве личне податке (као e-mail адресе), идентификација корисника врши се искључиво преко <b>Алијас имена</b>.
- Алијас име мора претходно бити постављено од стране одговарајућег корисника у његовом профилу и мора бити јединствено.
- Претрага другог корисника врши се преко поља за претрагу у формулару за дељење, користећи његово Алијас име.
- Након успешне претраге приказује се сачувана профилна слика корисника.
_content/Shared/img/video_SharingNewUser.gif

3. Захтев за дељење:
- Након проналажења жељеног корисника може му се послати <b>Захтев за дељење</b>.
- Други корисник може прихватити или одбити овај захтев у својој апликацији, спречавајући понављане нежељене захтеве.
- Чим се захтев за дељење прихвати, подаци се могу делити у оба смера.
_content/Shared/img/video_SharingAccept.gif

4. Дељење података и прекид приступа:
- Дељење података није аутоматско након прихватања захтева; мора се посебно активирати за одређени To-Do унос под његовом опцијом Дељење.
- Унос дељења може се обрисати једнострано у било ком тренутку од стране било које стране.
- Брисањем уноса претходно дељени To-Do елементи више се не приказују другој особи.
_content/Shared/img/video_SharingTodo.gif

Напомена
Детаљан опис апликације налази се у нашем повезаном корисничком приручнику
https://docs.example/_doc/" + Appl.ApplicationName + "/" + Appl.ApplicationName + @"UserGuide_" + Language + @".pdf
";
                // Ends the final case. After this, OnParametersSetAsync returns and ComponentBase
                // renders again, so Help receives the new Body.
                break;
        }
    }

    /// <summary>
    /// Starts as an empty string, so a render that happens before any case has matched passes Help
    /// an empty text rather than null. Only the switch writes to this field, so it keeps the last
    /// matched text when a later code matches no case.
    /// </summary>
    private string Body = string.Empty;

#line default
#line hidden
#nullable disable
    }
}
#pragma warning restore 1591
