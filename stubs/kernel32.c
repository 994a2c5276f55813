/* Stand-in for kernel32.dll's GenerateConsoleCtrlEvent, for machines that aren't Windows.
 * The build compiles it to libkernel32.so next to Downloader.exe, and App.config's dllmap
 * sends Form2.ProcessHelper's call here under Mono. Event 0 (CTRL_C_EVENT) becomes SIGINT to
 * the id given; it returns nonzero when the signal was sent. */
#include <signal.h>
#include <sys/types.h>

int GenerateConsoleCtrlEvent(unsigned int ctrl_event, unsigned int process_group_id)
{
    return ctrl_event == 0 && kill((pid_t)process_group_id, SIGINT) == 0;
}
