/*
 * Listens on a local port and hands each accepted connection to a RoadConnector that relays it to
 * one remote host and port. StartListeningClients starts the listener and a background accept
 * loop, and StopListeningClients ends both and disconnects every tracked connection. The
 * connection list is shared by both threads and is only touched under its own lock.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;

namespace DDTank.ProxyDDTank
{
    public class DDTankProxyServer : TcpListener
    {
        private bool _keepRunning;
        private Thread _thread;
        private List<RoadConnector> _clients;
        private readonly string _ip;
        private int _port;

        public DDTankProxyServer(IPEndPoint localEP) : base(localEP) { }

        /// <summary>
        /// Port 0 lets the system pick any free local port; ip and port name the remote server that
        /// every relayed connection goes to.
        /// </summary>
        public DDTankProxyServer(IPAddress localaddr, string ip, int port) : base(localaddr, 0)
        {
            _ip = ip;
            _port = port;
        }

        public DDTankProxyServer(int port) : base(port) { } 

        public void StartListeningClients()
        {
            _clients = new List<RoadConnector>();
            _keepRunning = true;
            Start();
            _thread = new Thread(AcceptClient);
            _thread.Start();
        }

        public void StopListeningClients()
        {
            // The flag is cleared before Stop so that, when Stop makes the blocked AcceptTcpClient
            // throw, the loop exits instead of accepting again.
            _keepRunning = false;
            Stop();
            _thread.Interrupt();

            lock (_clients)
            {
                foreach (RoadConnector client in _clients)
                    client.Disconnect();
                _clients.Clear();
            }
        }

        private void AcceptClient(object state)
        {
            while (_keepRunning)
            {
                lock (_clients)
                {
                    try
                    {
                        RoadConnector client = new RoadConnector(AcceptTcpClient(), _ip, _port);
                        // Closed connections are pruned on each accept, so the list does not keep
                        // growing.
                        _clients.RemoveAll(c => c.Disconnected);
                        _clients.Add(client);
                        client.StartProxy();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(string.Format("Accept Client:: {0}", ex));
                    }
                }
            }
        }
    }
}
