/*
 * Two input methods: touch, or keyboard with mouse.
 */
namespace Pool {
	public enum InputMethod { Touch, KeyAndMouse }
}
