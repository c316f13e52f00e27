//声音名称，也是 Resources 中 "Sound/<name>" 的名字
public enum SoundName
{
    bgm_main,
    ui_alert,
    ui_notice,
    ui_failed,
    ui_success,
}
