// Stand-in for the local RTMP server that 008_BriviRa starts (miniserver.jar), which can't be had
// here: it takes "server <hostPID> [port=N]", listens on that port (a free one by default), prints
// the port as its first line and exits when the host process ends. A wrong argument prints
// "invalidargs", a port it may not open "permission", any other failure to listen "error".
// It accepts connections and reads what they send; it plays and relays nothing.
import java.io.IOException;
import java.io.InputStream;
import java.net.ServerSocket;
import java.net.Socket;

public class MiniServer {
    public static void main(String[] args) throws Exception {
        long hostPid;
        int port = 0;
        try {
            if (args.length < 2 || !args[0].equals("server"))
                throw new IllegalArgumentException();
            hostPid = Long.parseLong(args[1]);
            for (int i = 2; i < args.length; i++) {
                if (!args[i].startsWith("port="))
                    throw new IllegalArgumentException();
                port = Integer.parseInt(args[i].substring(5));
            }
        } catch (IllegalArgumentException e) {
            System.out.println("invalidargs");
            return;
        }
        final ServerSocket server;
        try {
            server = new ServerSocket(port);
        } catch (SecurityException e) {
            System.out.println("permission");
            return;
        } catch (IOException e) {
            System.out.println(String.valueOf(e.getMessage()).contains("ermission") ? "permission" : "error");
            return;
        }
        System.out.println(server.getLocalPort());
        System.out.flush();
        Thread acceptor = new Thread(() -> {
            while (true) {
                try {
                    Socket client = server.accept();
                    Thread reader = new Thread(() -> {
                        try (InputStream in = client.getInputStream()) {
                            byte[] buffer = new byte[4096];
                            while (in.read(buffer) >= 0) { }
                        } catch (IOException e) { }
                    });
                    reader.setDaemon(true);
                    reader.start();
                } catch (IOException e) {
                    return;
                }
            }
        });
        acceptor.setDaemon(true);
        acceptor.start();
        ProcessHandle.of(hostPid).ifPresent(host -> host.onExit().join());
        System.exit(0);
    }
}
