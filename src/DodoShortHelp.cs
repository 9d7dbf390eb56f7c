/*
 * Fills the labels of a three-section help screen with localized text when the component starts.
 * Each section class pairs its UILabel references with a serializable LocalizationKeys object of
 * key strings. Its InitLocalization looks up each key through LocalizationManager.Get and writes
 * the result into the matching label, upper-casing only the title. Start runs the three sections
 * in order, so the labels must be assigned in the Inspector before it runs.
 */
using TELVOVIO;
using TELVOVIO.Engine;
using System;
using UnityEngine;

public class DodoShortHelp : BaseMonoBehaviour
{
    /// <summary>
    /// InitLocalization matches labels to keys field by field. Adding a line of help means adding a
    /// label, a key and an assignment together.
    /// </summary>
    [Serializable]
    public class Section1
    {
        [Serializable]
        public class LocalizationKeys
        {
            /// <summary>
            /// Each initializer is only the default key. Unity keeps whatever key is saved on the
            /// component, so editing a string here does not change existing scenes or prefabs.
            /// </summary>
            [LocalizationKey]
            public string Section1Title = "DodoHelpSection1Title";
            [LocalizationKey]
            public string Section1Eggs = "DodoHelpSection1Eggs";
            [LocalizationKey]
            public string Section1GoldenEggs = "DodoHelpSection1GoldenEggs";
            [LocalizationKey]
            public string Section1Distance = "DodoHelpSection1Distance";
            [LocalizationKey]
            public string Section1Enemies = "DodoHelpSection1Enemies";
        }

        public UILabel titleLabel;
        public UILabel eggsLabel;
        public UILabel goldenEggsLabel;
        public UILabel distanceLabel;
        public UILabel enemiesLabel;

        /// <summary>
        /// Created inline so a newly added component starts with the default keys; keys saved on
        /// the component replace them when it loads.
        /// </summary>
        public LocalizationKeys localizationKeys = new LocalizationKeys();

        public void InitLocalization()
        {
            // ToUpper follows the current culture. A label left unassigned throws a
            // NullReferenceException here, which ends InitLocalization and the rest of Start.
            titleLabel.text = LocalizationManager.Get(localizationKeys.Section1Title).ToUpper();
            eggsLabel.text = LocalizationManager.Get(localizationKeys.Section1Eggs);
            goldenEggsLabel.text = LocalizationManager.Get(localizationKeys.Section1GoldenEggs);
            distanceLabel.text = LocalizationManager.Get(localizationKeys.Section1Distance);
            enemiesLabel.text = LocalizationManager.Get(localizationKeys.Section1Enemies);
        }
    }

    /// <summary>
    /// Uses the same pattern as Section1, with a title and three lines of text.
    /// </summary>
    [Serializable]
    public class Section2
    {
        [Serializable]
        public class LocalizationKeys
        {
            [LocalizationKey]
            public string Section2Title = "DodoHelpSection2Title";
            [LocalizationKey]
            public string Section2Grenade = "DodoHelpSection2Grenade";
            [LocalizationKey]
            public string Section2Watermelon = "DodoHelpSection2Watermelon";
            [LocalizationKey]
            public string Section2Both = "DodoHelpSection2Both";
        }

        public UILabel titleLabel;
        public UILabel grenadeLabel;
        public UILabel watermelonLabel;
        public UILabel bothLabel;

        public LocalizationKeys localizationKeys = new LocalizationKeys();

        public void InitLocalization()
        {
            // Only the title is upper-cased; the other three lines keep the casing of the
            // localized text.
            titleLabel.text = LocalizationManager.Get(localizationKeys.Section2Title).ToUpper();
            grenadeLabel.text = LocalizationManager.Get(localizationKeys.Section2Grenade);
            watermelonLabel.text = LocalizationManager.Get(localizationKeys.Section2Watermelon);
            bothLabel.text = LocalizationManager.Get(localizationKeys.Section2Both);
        }
    }

    /// <summary>
    /// Uses the same pattern again, with a title and five lines of text.
    /// </summary>
    [Serializable]
    public class Section3
    {
        [Serializable]
        public class LocalizationKeys
        {
            [LocalizationKey]
            public string Section3Title = "DodoHelpSection3Title";
            [LocalizationKey]
            public string Section3Feathers = "DodoHelpSection3Feathers";
            [LocalizationKey]
            public string Section3Mexican = "DodoHelpSection3Mexican";
            [LocalizationKey]
            public string Section3Spartan = "DodoHelpSection3Spartan";
            [LocalizationKey]
            public string Section3Indiana = "DodoHelpSection3Indiana";
            [LocalizationKey]
            public string Section3TopGun = "DodoHelpSection3TopGun";
        }

        public UILabel titleLabel;
        public UILabel featherLabel;
        public UILabel mexicanLabel;
        public UILabel spartanLabel;
        public UILabel indianaLabel;
        public UILabel topGunLabel;

        public LocalizationKeys localizationKeys = new LocalizationKeys();

        /// <summary>
        /// Fills the title, then the five lines in the order their fields are declared.
        /// </summary>
        public void InitLocalization()
        {
            titleLabel.text = LocalizationManager.Get(localizationKeys.Section3Title).ToUpper();
            featherLabel.text = LocalizationManager.Get(localizationKeys.Section3Feathers);
            mexicanLabel.text = LocalizationManager.Get(localizationKeys.Section3Mexican);
            spartanLabel.text = LocalizationManager.Get(localizationKeys.Section3Spartan);
            indianaLabel.text = LocalizationManager.Get(localizationKeys.Section3Indiana);
            topGunLabel.text = LocalizationManager.Get(localizationKeys.Section3TopGun);
        }
    }

    /// <summary>
    /// Each section object carries its own labels and keys, so the three can be wired separately in
    /// the Inspector.
    /// </summary>
    public Section1 m_section1;

    public Section2 m_section2;

    public Section3 m_section3;

    /// <summary>
    /// Runs the sections in order. If one throws, the sections after it are skipped and their
    /// labels keep the text they had in the scene.
    /// </summary>
    private void Start()
    {
        m_section1.InitLocalization();
        m_section2.InitLocalization();
        m_section3.InitLocalization();
    }
}
