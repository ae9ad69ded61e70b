/*
 * Audio settings subpage, titled with the localized setting_volume text.
 */
using drataVio.models;

namespace prefabs.settings {
    public class AudioPage : AFullscreenSubpage {
        public override string GetTitle() {
            return Models.i18n.Get("setting_volume");
        }
    }
}
