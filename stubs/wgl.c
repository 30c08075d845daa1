/*
 * Stand-in for the Windows host: the wgl*, gdi32 and user32 calls that ROpenGL makes, on top of
 * GLX and X11, so that the game draws under Mono on Linux. An HWND is the control's X window,
 * an HDC holds that window and its visual, an HGLRC is a GLX context. The program's .exe.config
 * maps opengl32.dll, gdi32.dll and user32.dll here; being linked to libGL, the gl* calls resolve
 * through this library.
 */
#include <stdlib.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <GL/glx.h>

typedef struct {
	Window window;
	XVisualInfo *visual;
} DC;

/* PIXELFORMATDESCRIPTOR up to cDepthBits, as laid out on Windows. */
typedef struct {
	unsigned short nSize, nVersion;
	unsigned int dwFlags;
	unsigned char iPixelType, cColorBits, unused[13], cDepthBits;
} PFD;

static Display *display;

DC *GetDC(Window window)
{
	XWindowAttributes attributes;
	XVisualInfo wanted;
	DC *dc;
	int n;

	if (!display && !(display = XOpenDisplay(NULL)))
		return NULL;
	if (!XGetWindowAttributes(display, window, &attributes))
		return NULL;
	wanted.visualid = XVisualIDFromVisual(attributes.visual);
	dc = calloc(1, sizeof *dc);
	dc->window = window;
	dc->visual = XGetVisualInfo(display, VisualIDMask, &wanted, &n);
	return dc;
}

int ReleaseDC(Window window, DC *dc)
{
	if (!dc)
		return 0;
	XFree(dc->visual);
	free(dc);
	return 1;
}

/* The window's own visual is the only format: 1 when it gives what the descriptor asks. */
int ChoosePixelFormat(DC *dc, const PFD *pfd)
{
	int gl = 0, rgba = 0, doublebuffer = 0, depth = 0;

	if (!dc || !dc->visual)
		return 0;
	glXGetConfig(display, dc->visual, GLX_USE_GL, &gl);
	glXGetConfig(display, dc->visual, GLX_RGBA, &rgba);
	glXGetConfig(display, dc->visual, GLX_DOUBLEBUFFER, &doublebuffer);
	glXGetConfig(display, dc->visual, GLX_DEPTH_SIZE, &depth);
	/* dwFlags & 1 is PFD_DOUBLEBUFFER; iPixelType 0 is PFD_TYPE_RGBA. */
	return gl && rgba == (pfd->iPixelType == 0) && (doublebuffer || !(pfd->dwFlags & 1))
		&& depth >= pfd->cDepthBits;
}

int SetPixelFormat(DC *dc, int format, const PFD *pfd)
{
	return dc && format == 1;
}

GLXContext wglCreateContext(DC *dc)
{
	return dc ? glXCreateContext(display, dc->visual, NULL, True) : NULL;
}

int wglMakeCurrent(DC *dc, GLXContext context)
{
	if (!display)
		return 0;
	return dc ? glXMakeCurrent(display, dc->window, context) : glXMakeCurrent(display, None, NULL);
}

int wglDeleteContext(GLXContext context)
{
	glXDestroyContext(display, context);
	return 1;
}

int SwapBuffers(DC *dc)
{
	if (!dc)
		return 0;
	glXSwapBuffers(display, dc->window);
	return 1;
}

/* The glyphs first .. first+count-1 of the X font "fixed" become display lists from listBase. */
int wglUseFontBitmaps(DC *dc, unsigned int first, unsigned int count, unsigned int listBase)
{
	static const GLubyte blank = 0;
	XFontStruct *metrics;
	XCharStruct *glyph;
	Font font;
	unsigned int c;

	if (!dc)
		return 0;
	font = XLoadFont(display, "fixed");
	glXUseXFont(font, first, count, listBase);
	/* Mesa's lists for blank glyphs such as the space do not advance: give them an empty bitmap. */
	metrics = XQueryFont(display, font);
	for (c = first; metrics && metrics->per_char && c < first + count; c++) {
		if (c < metrics->min_char_or_byte2 || c > metrics->max_char_or_byte2)
			continue;
		glyph = &metrics->per_char[c - metrics->min_char_or_byte2];
		if (glyph->rbearing == glyph->lbearing || glyph->ascent + glyph->descent == 0) {
			glNewList(listBase + c - first, GL_COMPILE);
			glBitmap(1, 1, 0, 0, glyph->width, 0, &blank);
			glEndList();
		}
	}
	if (metrics)
		XFreeFontInfo(NULL, metrics, 1);
	XUnloadFont(display, font);
	return 1;
}
