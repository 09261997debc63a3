/*
 * Keeps a UI Text component showing the string that LocalizationManager returns for a serialized
 * key, and refreshes it whenever the manager's language-change event fires. Awake caches the Text,
 * Start subscribes and does a first refresh, and OnDestroy unsubscribes. Assigning LocalizationKey
 * refreshes the text at once.
 */
using Zalronex.Core;
using UnityEngine.UI;
using UnityEngine;


namespace Zalronex.Core.Localization
{
    /// <summary>
    /// 表示UI的多语言文本
    /// </summary>
    public class LocalizedUIText : MonoBehaviour
    {
        /// <summary>
        /// 多语言键
        /// </summary>
        [SerializeField]
        private string m_LocalizationKey;

        /// <summary>
        /// 文本组件
        /// </summary>
        private Text m_Text;

        /// <summary>
        /// 多语言键
        /// </summary>
        public string LocalizationKey
        {
            set
            {
                m_LocalizationKey = value;
                UpdateText();
            }
        }

        /// <summary>
        /// 脚本加载时
        /// </summary>
        private void Awake()
        {
            m_Text = this.GetComponent<Text>();
        }


        /// <summary>
        /// 脚本激活时
        /// </summary>
        private void Start()
        {
            Singleton<LocalizationManager>.GetInstance().OnLanguageChaged.Bind(HandleLanguageChaged);
            // The handler ignores its argument, so passing null just shows the text for the
            // current language without waiting for a change.
            HandleLanguageChaged(null);
        }


        /// <summary>
        /// 更新文本
        /// </summary>
        private void HandleLanguageChaged(string language)
        {
            UpdateText();
        }

        /// <summary>
        /// 更新文本
        /// </summary>
        private void UpdateText()
        {
            // A null or empty key shows a fixed placeholder instead of querying the manager.
            if(!string.IsNullOrEmpty(m_LocalizationKey))
            {
                m_Text.text = Singleton<LocalizationManager>.GetInstance().GetLocalizedText(m_LocalizationKey);
            }
            else
            {
                m_Text.text = "KEY NOT DEFINED";
            }
        }


        /// <summary>
        /// 脚本销毁时
        /// </summary>
        private void OnDestroy()
        {
            LocalizationManager localizationManager = Singleton<LocalizationManager>.GetInstance();
            // The handler is unbound only when GetInstance returns a manager.
            if(localizationManager != null)
            {
                localizationManager.OnLanguageChaged.UnBind(HandleLanguageChaged);
            }
        }
    }
}
