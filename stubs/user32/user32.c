/* Stand-in for user32.dll, which does not exist under Mono. It serves the calls that WinAPI makes
   (FindWindowA, SendMessageA with WM_COPYDATA, SetForegroundWindow, SetActiveWindow) over X11 and
   carries WM_COPYDATA between Mono programs: the data is copied into a shared memory slot that is
   mapped at one fixed address in every process preloading this library, and Mono's post-message
   ClientMessage hands the slot's address to the receiving form's WndProc as lParam. Unlike Windows,
   SendMessage does not wait for the receiver. Receivers run with LD_PRELOAD of this library. */
#define _GNU_SOURCE
#include <X11/Xlib.h>
#include <sys/mman.h>
#include <fcntl.h>
#include <string.h>
#include <stdio.h>
#include <unistd.h>

#define WM_COPYDATA 0x004A
#define REGION ((void*)0x30000000)
#define SLOTS 64
#define SLOT 4096

static char* region;

__attribute__((constructor)) static void init(void) {
  int fd = open("/dev/shm/u32standin", O_RDWR | O_CREAT, 0666);
  if (fd < 0) { perror("user32 stand-in: /dev/shm/u32standin"); return; }
  if (ftruncate(fd, SLOTS * SLOT + 64) != 0) perror("user32 stand-in: ftruncate");
  region = mmap(REGION, SLOTS * SLOT + 64, PROT_READ | PROT_WRITE, MAP_SHARED | MAP_FIXED_NOREPLACE, fd, 0);
  if (region == MAP_FAILED) { perror("user32 stand-in: mmap"); region = 0; }
  close(fd);
}

/* The window named title, or its first child: Mono forms receive messages on their client window. */
static Window find(Display* d, Window w, const char* title) {
  char* name = 0; Window root, parent, *kids; unsigned n;
  if (XFetchName(d, w, &name) && name) {
    int eq = strcmp(name, title) == 0; XFree(name);
    if (eq) {
      if (XQueryTree(d, w, &root, &parent, &kids, &n) && n > 0) { Window c = kids[0]; XFree(kids); return c; }
      return w;
    }
  }
  if (!XQueryTree(d, w, &root, &parent, &kids, &n)) return 0;
  Window r = 0;
  for (unsigned i = 0; i < n && !r; i++) r = find(d, kids[i], title);
  if (kids) XFree(kids);
  return r;
}

/* Class names are not kept under X11: only the window name is matched. */
void* FindWindowA(const char* cls, const char* title) {
  (void)cls;
  if (!title) return 0;
  Display* d = XOpenDisplay(NULL); if (!d) return 0;
  Window w = find(d, DefaultRootWindow(d), title);
  XCloseDisplay(d);
  return (void*)w;
}

typedef struct { void* dwData; int cbData; char* lpData; } CDS;

long SendMessageA(void* hwnd, unsigned msg, void* wParam, CDS* cds) {
  if (!region || !hwnd || msg != WM_COPYDATA || !cds) return 0;
  unsigned* next = (unsigned*)(region + SLOTS * SLOT);
  char* slot = region + (__sync_fetch_and_add(next, 1) % SLOTS) * SLOT;
  CDS* c = (CDS*)slot; char* data = slot + sizeof(CDS);
  int len = cds->cbData < SLOT - (int)sizeof(CDS) - 1 ? cds->cbData : SLOT - (int)sizeof(CDS) - 1;
  if (len < 0) len = 0;
  if (cds->lpData) memcpy(data, cds->lpData, len);
  data[len] = 0;
  c->dwData = cds->dwData; c->cbData = len; c->lpData = data;
  Display* d = XOpenDisplay(NULL); if (!d) return 0;
  XEvent ev; memset(&ev, 0, sizeof ev);
  ev.xclient.type = ClientMessage; ev.xclient.window = (Window)hwnd;
  ev.xclient.message_type = XInternAtom(d, "_SWF_PostMessageAtom", False);
  ev.xclient.format = 32;
  ev.xclient.data.l[0] = (long)hwnd; ev.xclient.data.l[1] = msg;
  ev.xclient.data.l[2] = (long)wParam; ev.xclient.data.l[3] = (long)slot;
  XSendEvent(d, (Window)hwnd, False, 0, &ev);
  XFlush(d); XCloseDisplay(d);
  return 1;
}

/* Raises the top-level window that holds hwnd. */
int SetForegroundWindow(void* hwnd) {
  if (!hwnd) return 0;
  Display* d = XOpenDisplay(NULL); if (!d) return 0;
  Window w = (Window)hwnd, root, parent, *kids; unsigned n;
  while (XQueryTree(d, w, &root, &parent, &kids, &n)) {
    if (kids) XFree(kids);
    if (parent == root || !parent) break;
    w = parent;
  }
  XRaiseWindow(d, w);
  XFlush(d); XCloseDisplay(d);
  return 1;
}

/* The previously active window is not tracked: 0, as Windows answers when there was none. */
void* SetActiveWindow(void* hwnd) {
  SetForegroundWindow(hwnd);
  return 0;
}
