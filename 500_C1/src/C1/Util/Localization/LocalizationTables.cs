/*
 * Fills caller-supplied Hashtables with localized design-time text, keyed by English source text
 * or by member name. The culture name's prefix selects one of three language blocks. Each block
 * fills categories, properties and messages directly and fills two fresh per-form tables, which
 * are then always registered in forms under fixed form names. Every insertion uses Hashtable.Add,
 * so the tables must not already hold these keys. A culture matching no prefix leaves the first
 * three tables untouched.
 */
using System;
using System.Collections;

namespace C1.Util.Localization
{
    /// <summary>
    /// Stateless: a call writes only into the tables passed to it, so the result depends only on
    /// the arguments and the culture name.
    /// </summary>
    internal class LocalizationTables
    {
        /// <summary>
        /// Convenience overload that reads CultureInfo.CurrentCulture (the formatting culture, not
        /// CurrentUICulture) at call time, so a culture change between calls affects only later
        /// calls; names like "zh-CN", "ko-KR" or "ja-JP" pick the matching block.
        /// </summary>
        internal static void PopulateStrings(Hashtable properties, Hashtable categories, Hashtable messages, Hashtable forms)
        {
            PopulateStrings(properties, categories, messages, forms, System.Globalization.CultureInfo.CurrentCulture.Name);
        }
        /// <summary>
        /// The culture must be non-null, because culture.StartsWith is called unguarded and null
        /// throws NullReferenceException. Matching is by prefix only, so "zh-CN", "zh-TW" and bare
        /// "zh" all select the first block, while the invariant culture's empty name selects none.
        /// A key already present in a target table makes Hashtable.Add throw ArgumentException,
        /// leaving the tables filled only up to that point.
        /// </summary>
        internal static void PopulateStrings(Hashtable properties, Hashtable categories, Hashtable messages, Hashtable forms, string culture)
        {
            // Created fresh on every call, so each call's forms entries refer to their own tables;
            // they are filled inside the chosen branch and attached to forms at the end, and they
            // stay empty for an unmatched culture.
            var controlCaptureMessages = new Hashtable();
            // Holds the wizard captions. Keys such as "Topic" also appear in
            // controlCaptureMessages, which works because these are separate tables; repeating a
            // key within one table would throw.
            var controlCaptureWizardMessages = new Hashtable();
            //Simplified Chinese
            if (culture.StartsWith("zh"))
            {
                // Category keys are the standard PropertyGrid category names (Appearance, Layout,
                // Misc, Data, Behavior), so a lookup by a property's category name yields the
                // translated heading.
                categories.Add("Appearance", "外观");
                categories.Add("Layout", "布局");
                categories.Add("Misc", "杂项");
                categories.Add("Data", "数据");
                categories.Add("Behavior", "行为");
                // Property keys are member names rather than English text. They also cover the
                // events CurrentTopicChanged and CurrentTopicChanging and the class name
                // C1DynamicHelp, so one table holds descriptions for properties, events and the
                // type.
                properties.Add("BorderStyle", "获取或设置显示在控件周围的边框类型。");
                properties.Add("BackColor", "获取或设置控件的背景色。");
                properties.Add("Dock", "获取或设置控件的停靠到父控件的哪个边框，以及如何跟随父控件改变大小。");
                properties.Add("AuthoringMode", "获取或设置一个值，该值指示是否该控件正处于‘授权模式’。");
                properties.Add("MouseHoverDelay", "获取或设置在鼠标进入到一个控件或者一个组件之后，C1DynamicHelp控件显示关联帮助主题的时间间隔，以毫秒为单位。");
                properties.Add("CurrentTopic", "获取或设置C1DynamicHelp控件正在显示的帮助主题。");
                properties.Add("HelpSource", "获取或设置表示帮助源的字符串，一个典型的例子就是一个chm文件的名称。");
                properties.Add("Resolver", "表示一类受保护的虚拟方法，用来在应用程序中使用的自定义控件提供必要的信息。");
                properties.Add("Provider", "获取或设置到帮助提供者的引用。");
                properties.Add("DefaultTrigger", "获取或设置C1DynamicHelp控件的默认HelpTopicTrigger的值。");
                properties.Add("TopicMap", "A地图UI元素到MapItem对象的映射字典。");
                properties.Add("ContextMenuStrip", "当用户右键点击控键时显示的快捷菜单。");
                properties.Add("CurrentTopicChanged", "在CurrentTopic的值发生变化之后触发。");
                properties.Add("CurrentTopicChanging", "在CurrentTopic的值发生变化之前触发。");
                properties.Add("MainControl", "获取或设置到另一个C1DynamicHelp控件引用，将被用于当前C1DynamicHelp控件的一个源数据。");
                properties.Add("IsPinnedDown", "获取或设置一个值，该值指示是否当前的帮助主题钉住了。");
                properties.Add("Browser", "提供访问浏览器对象用于显示的主题，因此编程人员可以使用浏览器的功能编程，例如，浏览帮助主题内的C1DynamicHelp控件。");
                properties.Add("C1DynamicHelp", "アプリケーションの動的ヘルプを提供します。");

                // Message keys are the complete English message texts, so a lookup must use the
                // exact English string; a key differing in any character, even a trailing period,
                // finds nothing.
                messages.Add("Specified context id does not exist", "指定的上下文id不存在");
                messages.Add("uiElement and info.UIElement must be the same object", "uiElement和info.UIElement必须为相同对象");
                // The translation keeps the {0} placeholder, so the looked-up value can be passed
                // to String.Format with the control name exactly as the English key could.
                messages.Add("HelpSource property of the {0} control is empty. You must set it before using the control.", "{0}控件的HelpSource属性为空。您必须在使用该控件之前对其进行初始化设置。");
                messages.Add("C1DynamicHelp", "C1DynamicHelp");
                messages.Add("Control property can be assigned only once", "控件属性仅能赋值一次");
                // File-dialog filter format: description|pattern pairs joined by |. The value
                // keeps the same six segments and the same patterns *.chm, *.htm;*.html and *.*,
                // translating only the descriptions; a different segment count would break the
                // pairing of descriptions with patterns.
                messages.Add("HTML Help files (*.chm)|*.chm|NetHelp files (*.htm;*.html)|*.htm;*.html|All files(*.*)|*.*", "HTML帮助文件 (*.chm)|*.chm|NetHelp文件 (*.htm;*.html)|*.htm;*.html|所有文件(*.*)|*.*");
                messages.Add("Sets the location of the help source, such as the name of a .chm file.", "设置帮助源的位置，比如某个.chm文件的名称。");
                messages.Add("Sets the default HelpTopicTrigger value for the C1DynamicHelp control.", "设置C1DynamicHelp控件默认的HelpTopicTrigger的值。");
                messages.Add("Matching property not found.", "没有找到相匹配的属性。");
                messages.Add("Event {0} is not valid for this control.", "此控件的事件{0}是无效的。");
                messages.Add("The C1DynamicHelp control does not support the {0} property.", "C1DynamicHelp控件不支持{0}属性。");
                messages.Add("About C1DynamicHelp", "关于C1DynamicHelp");

                // Captions for the form registered as "ControlCapture" in forms at the end of the
                // method.
                controlCaptureMessages.Add("Path", "路径");
                controlCaptureMessages.Add("Control", "控件");
                controlCaptureMessages.Add("Type", "类型");
                controlCaptureMessages.Add("Selected control", "选中的控件");
                controlCaptureMessages.Add("Topic", "主题");
                controlCaptureMessages.Add("Select control", "选择控件");
                controlCaptureMessages.Add("Attach topic to control", "向控件附加主题");
                controlCaptureMessages.Add("Save control/topic mapping", "保存控件/主题映射");
                controlCaptureMessages.Add("Detach topic from control", "自控件移除主题");

                // Wizard captions keep their & access-key markers. Here the mnemonic letter is
                // appended in full-width parentheses, so "&OK" becomes 确定（&O） and Alt+O still
                // activates the button.
                controlCaptureWizardMessages.Add("&OK", "确定（&O）");
                controlCaptureWizardMessages.Add("&Cancel", "取消（&C）");
                controlCaptureWizardMessages.Add("Table of Contents", "目录");
                controlCaptureWizardMessages.Add("Context IDs", "上下文 IDs");
                controlCaptureWizardMessages.Add("Context ID", "上下文 ID");
                controlCaptureWizardMessages.Add("Topic", "主题");
                controlCaptureWizardMessages.Add("URL", "URL");
                controlCaptureWizardMessages.Add("Use &default events", "使用默认事件（&d）");
                controlCaptureWizardMessages.Add("Show on events:", "显示的事件：");
                controlCaptureWizardMessages.Add("Got &focus", "获取焦点（&f）");
                controlCaptureWizardMessages.Add("&Mouse hover", "鼠标悬停（&M）");
                controlCaptureWizardMessages.Add("&Always show default topic first on form open", "窗体第一次打开时始终显示默认主题（&A）");
                controlCaptureWizardMessages.Add("&Events", "事件（&E）");
                controlCaptureWizardMessages.Add("Help Topic for", "帮助主题");
                controlCaptureWizardMessages.Add("Current topic:", "当前主题：");
                controlCaptureWizardMessages.Add("Select Help Topic", "选择帮助主题");
            }
            //Korean
            else if (culture.StartsWith("ko"))
            {
                // The Korean block adds the same keys as the Chinese and Japanese blocks in each
                // of the five tables (5 categories, 18 properties, 12 messages, 9 and 16 form
                // captions), so every matched culture produces the same key sets.
                categories.Add("Appearance", "외관");
                categories.Add("Layout", " 레이아웃");
                categories.Add("Misc", " 부수항목");
                categories.Add("Data", " 데이터");
                categories.Add("Behavior", " 행동");
                properties.Add("BorderStyle", "컨트롤의 주변에 표시할 경계의 타입을 가져오거나 설정합니다.");
                properties.Add("BackColor", "컨트롤에 대한 배경 색상을 가져오거나 설정합니다.");
                properties.Add("Dock", "어떤 컨트롤 경계가 부모 컨트롤에 도킹되는지를 가져오거나 설정하고 컨트롤이 그 부모와 크기를 조절하는 방법을 결정합니다.");
                properties.Add("AuthoringMode", "컨트롤이 현재 '저작(authoring) 모드'에 있는지 여부를 나타내는 값을 가져오거나 설정합니다.");
                properties.Add("MouseHoverDelay", "마우스가 컨트롤이나 컴포넌트를 입력하는 시간과 관련된 HelpTopic이 C1DynamicHelp 컨트롤에서 표시되는 시간 사이의 간격을 밀리 초 단위로 가져오거나 설정합니다.");
                properties.Add("CurrentTopic", "C1DynamicHelp 컨트롤에 의해 현재 표시되는 HelpTopic을 가져오거나 설정합니다.");
                properties.Add("HelpSource", "일반적으로 chm 파일의 이름이 되는, 도움말 소스를 가리키는 문자열을 가져오거나 설정합니다.");
                properties.Add("Resolver", "보호된 가상 매소드가 있는 클래스를 대표하는데, 이 매소드는 응용프로그램에 사용되는 사용자 지정 컨트롤에 대한 필요 정보를 제공하는데 사용됩니다.");
                properties.Add("Provider", "도움말 제공자로의 참조를 가져오거나 설정합니다.");
                properties.Add("DefaultTrigger", "C1DynamicHelp 컨트롤에 대한 기본 HelpTopicTrigger 값을 가져오거나 설정합니다.");
                properties.Add("TopicMap", "UI 요소를 MapItem 객체로 매핑하는 사전.");
                properties.Add("ContextMenuStrip", "사용자가 컨트롤을 마우스 오른쪽 버튼으로 클릭 할 때 나타나는 바로가기 메뉴.");
                properties.Add("CurrentTopicChanged", "CurrentTopic의 값이 변경된 후에 발생됩니다.");
                properties.Add("CurrentTopicChanging", "CurrentTopic의 값이 변경하기 전에 발생됩니다.");
                properties.Add("MainControl", "현재의 C1DynamicHelp 컨트롤에 대한 데이터의 소스로 사용 될 또 다른 C1DynamicHelp로 가는 참조를 가져오거나 설정합니다.");
                properties.Add("IsPinnedDown", "현재의 도움말 주제가 고정(pin down) 되었는지 여부를 나타내는 값을 가져오거나 설정합니다.");
                properties.Add("Browser", "주제를 표시하는데 사용되는 탐색기 객체로의 접속을 제공하므로, 프로그래머가 탐색기 기능을 프로그램적으로 사용할 수 있습니다. 예: C1DynamicHelp 컨트롤 내의 도움말 주제 탐색");
                properties.Add("C1DynamicHelp", "Provides dynamic help for applications.");
                messages.Add("Specified context id does not exist", "지정한 컨텍스트 ID는 존재하지 않습니다.");
                messages.Add("uiElement and info.UIElement must be the same object", "uiElement와 info.UIElement는 같은 객체이어야 합니다.");
                messages.Add("HelpSource property of the {0} control is empty. You must set it before using the control.", "{0} 컨트롤의 HelpSource 속성이 비어있습니다. 사용자는 컨트롤을 사용하기 전에 이것을 먼저 설정해야 합니다.");
                messages.Add("C1DynamicHelp", "C1DynamicHelp");
                messages.Add("Control property can be assigned only once", "컨트롤 속성은 한 번만 할당할 수 있습니다");
                // The Korean filter keeps the key's six-segment layout and patterns, so the dialog
                // pairs each description with its pattern as in English.
                messages.Add("HTML Help files (*.chm)|*.chm|NetHelp files (*.htm;*.html)|*.htm;*.html|All files(*.*)|*.*", "HTML 도움말 파일 (*.chm)|*.chm|넷도움말 파일 (*.htm;*.html)|*.htm;*.html|All files(*.*)|*.*");
                messages.Add("Sets the location of the help source, such as the name of a .chm file.", ".chm 파일의 이름과 같은, 도움말 소스의 위치를 설정할 수 있습니다.");
                messages.Add("Sets the default HelpTopicTrigger value for the C1DynamicHelp control.", "C1DynamicHelp 컨트롤에 대한 기본 HelpTopicTrigger 값을 설정합니다.");
                messages.Add("Matching property not found.", "맞는 속성을 찾을 수 없습니다.");
                // Word order can move the placeholder: "Event {0} is not valid for this control."
                // becomes "{0} 이벤트는 …", so formatting with "Click" puts Click at the start of the
                // Korean text. Callers must format the looked-up value, not the key.
                messages.Add("Event {0} is not valid for this control.", "{0} 이벤트는 이 컨트롤에 대해 올바르지 않습니다.");
                messages.Add("The C1DynamicHelp control does not support the {0} property.", "C1DynamicHelp 컨트롤은 {0} 속성을 지원하지 않습니다.");
                messages.Add("About C1DynamicHelp", "C1DynamicHelp에 관하여");

                controlCaptureMessages.Add("Path", "경로");
                controlCaptureMessages.Add("Control", "컨트롤");
                controlCaptureMessages.Add("Type", "유형");
                controlCaptureMessages.Add("Selected control", "선택한 컨트롤");
                controlCaptureMessages.Add("Topic", "주제 ");
                controlCaptureMessages.Add("Select control", "선택한 컨트롤");
                controlCaptureMessages.Add("Attach topic to control", "컨트롤에 주제 첨부");
                controlCaptureMessages.Add("Save control/topic mapping", "컨트롤/주제 매핑 저장");
                controlCaptureMessages.Add("Detach topic from control", "컨트롤에서 주제 분리");

                // In these Korean captions the & comes before the first Hangul syllable, so that
                // syllable becomes the access key instead of the English letter.
                controlCaptureWizardMessages.Add("&OK", "&확인");
                controlCaptureWizardMessages.Add("&Cancel", "&취소");
                controlCaptureWizardMessages.Add("Table of Contents", "목차");
                controlCaptureWizardMessages.Add("Context IDs", "컨텍스트 ID");
                controlCaptureWizardMessages.Add("Context ID", "컨텍스트 ID");
                controlCaptureWizardMessages.Add("Topic", "주제");
                controlCaptureWizardMessages.Add("URL", "URL");
                controlCaptureWizardMessages.Add("Use &default events", "&기본 이벤트 사용");
                controlCaptureWizardMessages.Add("Show on events:", "이벤트 상에 표시:");
                controlCaptureWizardMessages.Add("Got &focus", "&초점 획득");
                controlCaptureWizardMessages.Add("&Mouse hover", "&마우스 맴돌기");
                controlCaptureWizardMessages.Add("&Always show default topic first on form open", "&양식을 열면 항상 기본 주제 보이기");
                controlCaptureWizardMessages.Add("&Events", "&이벤트");
                controlCaptureWizardMessages.Add("Help Topic for", "관련 도움말 주제");
                controlCaptureWizardMessages.Add("Current topic:", "현재 주제:");
                controlCaptureWizardMessages.Add("Select Help Topic", "도움말 주제 선택");
            }
            //Japanese
            else if (culture.StartsWith("ja"))
            {
                // The Japanese block fills every table with English text (message and form entries
                // equal their keys), apart from the "About C1DynamicHelp" message, which is
                // Japanese. Lookups for a ja culture therefore still find every key and mostly
                // return English wording.
                categories.Add("Appearance", "Appearance");
                categories.Add("Layout", "Layout");
                categories.Add("Misc", "Misc");
                categories.Add("Data", "Data");
                categories.Add("Behavior", "Behavior");

                properties.Add("BorderStyle", "Gets or sets the type of border to display around the control.");
                properties.Add("BackColor", "Gets or sets the background color for the control.");
                properties.Add("Dock", "Gets or sets which control borders are docked to its parent control and determines how a control is resized with its parent.");
                properties.Add("AuthoringMode", "Gets or sets a value indicating whether the control is currently in 'authoring mode'.");
                properties.Add("MouseHoverDelay", "Gets or sets the interval, in milliseconds, between the time the mouse enters a control or component and the time the associated HelpTopic is displayed in the C1DynamicHelp control.");
                properties.Add("CurrentTopic", "Gets or sets the HelpTopic that is currently displayed by the C1DynamicHelp control.");
                properties.Add("HelpSource", "Gets or sets a string that points to the help source, typically the name of a chm file.");
                properties.Add("Resolver", "Represents a class with protected virtual methods that are used to supply necessary information about custom controls used in the application.");
                properties.Add("Provider", "Gets or sets a reference to a help provider.");
                properties.Add("DefaultTrigger", "Gets or sets a default HelpTopicTrigger value for the C1DynamicHelp control.");
                properties.Add("TopicMap", "A dictionary that maps UI elements to MapItem objects.");
                properties.Add("ContextMenuStrip", "The shortcut menu to display when the user right-clicks the control.");
                properties.Add("CurrentTopicChanged", "Fires after the value of the CurrentTopic has changed.");
                properties.Add("CurrentTopicChanging", "Fires before the value of the CurrentTopic changes.");
                properties.Add("MainControl", "Gets or sets a reference to another C1DynamicHelp control which will be used as a source of data for the current C1DynamicHelp control");
                properties.Add("IsPinnedDown", "Gets or sets a value indicating whether the current help topic is pinned down.");
                properties.Add("Browser", "Provides access to the browser object used to display the topics, so the programmer can use browser features programmatically, for example, to navigate help topics inside the C1DynamicHelp control.");
                properties.Add("C1DynamicHelp", "Provides dynamic help for applications.");

                messages.Add("Specified context id does not exist", "Specified context id does not exist");
                messages.Add("uiElement and info.UIElement must be the same object", "uiElement and info.UIElement must be the same object");
                messages.Add("HelpSource property of the {0} control is empty. You must set it before using the control.", "HelpSource property of the {0} control is empty. You must set it before using the control.");
                messages.Add("C1DynamicHelp", "C1DynamicHelp");
                messages.Add("Control property can be assigned only once", "Control property can be assigned only once");
                messages.Add("HTML Help files (*.chm)|*.chm|NetHelp files (*.htm;*.html)|*.htm;*.html|All files(*.*)|*.*", "HTML Help files (*.chm)|*.chm|NetHelp files (*.htm;*.html)|*.htm;*.html|All files(*.*)|*.*");
                messages.Add("Sets the location of the help source, such as the name of a .chm file.", "Sets the location of the help source, such as the name of a .chm file.");
                messages.Add("Sets the default HelpTopicTrigger value for the C1DynamicHelp control.", "Sets the default HelpTopicTrigger value for the C1DynamicHelp control.");
                messages.Add("Matching property not found.", "Matching property not found.");
                messages.Add("Event {0} is not valid for this control.", "Event {0} is not valid for this control.");
                messages.Add("The C1DynamicHelp control does not support the {0} property.", "The C1DynamicHelp control does not support the {0} property.");
                messages.Add("About C1DynamicHelp", "C1DynamicHelp のバージョン情報");

                // Identity mappings: looking up any ControlCapture key here returns the same
                // string, so the form keeps its English captions.
                controlCaptureMessages.Add("Path", "Path");
                controlCaptureMessages.Add("Control", "Control");
                controlCaptureMessages.Add("Type", "Type");
                controlCaptureMessages.Add("Selected control", "Selected control");
                controlCaptureMessages.Add("Topic", "Topic");
                controlCaptureMessages.Add("Select control", "Select control");
                controlCaptureMessages.Add("Attach topic to control", "Attach topic to control");
                controlCaptureMessages.Add("Save control/topic mapping", "Save control/topic mapping");
                controlCaptureMessages.Add("Detach topic from control", "Detach topic from control");

                // Identity mappings for the wizard captions, including their & access-key markers.
                controlCaptureWizardMessages.Add("&OK", "&OK");
                controlCaptureWizardMessages.Add("&Cancel", "&Cancel");
                controlCaptureWizardMessages.Add("Table of Contents", "Table of Contents");
                controlCaptureWizardMessages.Add("Context IDs", "Context IDs");
                controlCaptureWizardMessages.Add("Context ID", "Context ID");
                controlCaptureWizardMessages.Add("Topic", "Topic");
                controlCaptureWizardMessages.Add("URL", "URL");
                controlCaptureWizardMessages.Add("Use &default events", "Use &default events");
                controlCaptureWizardMessages.Add("Show on events:", "Show on events:");
                controlCaptureWizardMessages.Add("Got &focus", "Got &focus");
                controlCaptureWizardMessages.Add("&Mouse hover", "&Mouse hover");
                controlCaptureWizardMessages.Add("&Always show default topic first on form open", "&Always show default topic first on form open");
                controlCaptureWizardMessages.Add("&Events", "&Events");
                controlCaptureWizardMessages.Add("Help Topic for", "Help Topic for");
                controlCaptureWizardMessages.Add("Current topic:", "Current topic:");
                controlCaptureWizardMessages.Add("Select Help Topic", "Select Help Topic");
            }

            // Runs for every culture, including unmatched ones, so forms always gains these two
            // entries, holding empty tables when no branch ran. A second call with the same forms
            // table therefore throws ArgumentException here even for an unmatched culture.
            forms.Add("ControlCapture", controlCaptureMessages);
            // Filling before registration is not required for correctness: forms holds a reference
            // to the table, not a copy, so entries added later would also be visible through
            // forms.
            forms.Add("C1DynamicHelpWizard", controlCaptureWizardMessages);
        }
    }
}
