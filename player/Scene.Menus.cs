// The player's part of the Unity scene for the menus: what the scene file holds for the main menu, the
// settings, the information screens and the yes/no popup.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void _setUpMenus()
    {
        var ui = Get<UIManager>();

        // The how-to pages: one per how-to narration, each playing that narration's clips.
        ui.HowToUse.Screens = Get<DataManager>().Audio.MiscAudio.Data.Where(a => a.AudioID.StartsWith("ID_Audio_HowToUse_")).Select(a =>
            new HowToUseScreenData { Screen = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero), Audio = a.Audio }).ToArray();

        // The settings: 0-100 sliders wired to their handlers and the highlight colours.
        var settings = ui.UserSettings;
        settings.Active = Color.white;
        settings.InActive = Color.gray;
        foreach (var slider in new[] { settings.MusicSlider, settings.EffectsSlider, settings.VoiceSlider })
        {
            slider.maxValue = 100f;
            slider.wholeNumbers = true;
        }
        settings.MusicSlider.onValueChanged.AddListener(v => settings.SetMusicVol(settings.MusicSlider));
        settings.EffectsSlider.onValueChanged.AddListener(v => settings.SetEffectVol(settings.EffectsSlider));
        settings.VoiceSlider.onValueChanged.AddListener(v => settings.SetVoiceVol(settings.VoiceSlider));

        // The list item templates of the tips and the glossary: inactive, each with its StackItem.
        foreach (var template in new[] { ui.TipsAndTricks.TipTemplate, ui.Glossary.GlossaryStackItemPrefab })
        {
            template.SetActive(false);
            var item = template.AddComponent<StackItem>();
            Placeholders.Fill(item, template);
            item.Colours = new[] { Color.gray, Color.white };
        }

        // The popup fills the screen; its question box is laid out inside it.
        var popup = ui.QuestionPopup;
        popup.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f);
        popup.QuestionRect.sizeDelta = new Vector2(1080f, 400f);
    }
}
