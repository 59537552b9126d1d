/*
 * Relays bytes both ways between one accepted client socket and a remote server socket. The
 * client's first chunk is either a Flash policy request, which is answered with POLICY and then
 * closed, or it triggers a lazy connect to the remote server. From then on each direction keeps
 * exactly one asynchronous read outstanding, and its callback writes what it read to the other
 * socket before issuing the next read. Any end of stream, read error or write error ends in
 * Disconnect, which closes both sockets and sets the flag the listener uses to drop this instance.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Text;

namespace DDTank.ProxyDDTank
{
    public class RoadConnector
    {
        /// <summary>
        /// Null-terminated cross-domain policy allowing any domain and any port; the Flash socket
        /// policy exchange expects the reply to end with a zero byte.
        /// </summary>
        private static readonly byte[] POLICY = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><!DOCTYPE cross-domain-policy SYSTEM \"http://www.adobe.com/xml/dtds/cross-domain-policy.dtd\"><cross-domain-policy><allow-access-from domain=\"*\" to-ports=\"*\" /></cross-domain-policy>\0");
        private const int BUFFER_SIZE = 8192;

        private TcpClient _flashClient;
        private TcpClient _roadServer;
        private readonly string _ipRoad;
        private readonly int _portRoad;

        /// <summary>
        /// One buffer per direction. Reusing it is safe because each callback finishes its
        /// synchronous write before re-arming the read that refills the buffer.
        /// </summary>
        private byte[] bufferReadFlash = new byte[BUFFER_SIZE];
        private byte[] bufferReadRoad = new byte[BUFFER_SIZE];

        /// <summary>
        /// Set by the first Disconnect; callbacks that fail afterwards because their socket was
        /// closed see it and skip their log line.
        /// </summary>
        private bool _forceDisconnect;

        public bool Disconnected => _forceDisconnect;

        public RoadConnector(TcpClient flashClient, string ipRoad, int portRoad)
        {
            _flashClient = flashClient;
            _ipRoad = ipRoad;
            _portRoad = portRoad;
            _flashClient.ReceiveBufferSize = BUFFER_SIZE;
            _flashClient.SendBufferSize = BUFFER_SIZE;
            // These timeouts bound only synchronous calls, here the Write calls that push data to
            // this socket; NoDelay sends small packets at once instead of batching them.
            _flashClient.ReceiveTimeout = 10000;
            _flashClient.SendTimeout = 10000;
            _flashClient.NoDelay = true;
        }

        public void StartProxy()
        {
            // The new thread only issues BeginRead; the completion then runs FlashRead on a
            // thread-pool thread.
            Thread flashThread = new Thread(BeginFlashReceive);
            flashThread.Start();
        }

        /// <summary>
        /// Chama o BeginRead no socket flash.
        /// </summary>
        private void BeginFlashReceive()
        {
            _flashClient.GetStream().BeginRead(bufferReadFlash, 0, BUFFER_SIZE, FlashRead, null);
        }

        /// <summary>
        /// Chama o BeginRead no socket road.
        /// </summary>
        private void BeginRoadReceive()
        {
            _roadServer.GetStream().BeginRead(bufferReadRoad, 0, BUFFER_SIZE, RoadRead, null);
        }


        /// <summary>
        /// Quando recebe algum pacote do flashClient 
        /// o encaminha para o roadServer
        /// </summary>
        /// <param name="asyncResult"></param>
        private void FlashRead(IAsyncResult asyncResult)
        {
            try
            {
                int bRead = _flashClient.GetStream().EndRead(asyncResult);
                if (bRead > 0)
                {
                    // The first 22 bytes are compared with the 22-character policy request tag. A
                    // match gets POLICY and the connection is closed, since a policy exchange
                    // carries no game data.
                    if (Encoding.UTF8.GetString(bufferReadFlash, 0, 22).Equals("<policy-file-request/>"))
                    {
                        Console.WriteLine("Flash Policy");
                        _flashClient.GetStream().Write(POLICY, 0, POLICY.Length);
                        Disconnect();
                    }
                    else
                    {
                        // The remote connection opens lazily on the first non-policy chunk, and
                        // that same chunk is forwarded right after connecting.
                        if (_roadServer == null)
                        {
                            int retry = 0;

                            while (true)
                            {
                                try
                                {
                                    TryRoadConnect();
                                    Thread roadThread = new Thread(BeginRoadReceive);
                                    roadThread.Start();
                                }
                                catch (Exception ex)
                                {
                                    _roadServer?.Close();
                                    retry++;
                                    // Failed attempts are retried one second apart. The sixth
                                    // failure makes retry 6 and gives up, so there are at most six
                                    // connects and five sleeps, which blocks this callback for
                                    // about five seconds plus connect time.
                                    if (retry > 5)
                                    {
                                        RoadDisconnect();
                                        Console.WriteLine(string.Format("Road Connect Error:: {0}", ex));
                                        break;
                                    }

                                    Thread.Sleep(1000);
                                    continue;
                                }
                                break;
                            }
                        }

                        try
                        {
                            _roadServer?.GetStream().Write(bufferReadFlash, 0, bRead);	// Road Write
                        }
                        catch (Exception ex)
                        {
                            RoadDisconnect();
                            Console.WriteLine(string.Format("Road Write Error:: {0}", ex));
                        }

                        // Re-arming only after the write keeps a single outstanding read on the
                        // client stream.
                        BeginFlashReceive();
                    }
                }
                else
                    FlashDisconnect();
            }
            catch (Exception ex)
            {
                FlashDisconnect();
                Console.WriteLine(string.Format("Flash Read Error:: {0}", ex));
            }
        }


        /// <summary>
        /// Conecta ao Server.
        /// </summary>
        private void TryRoadConnect()
        {
            _roadServer = new TcpClient();
            _roadServer.Connect(_ipRoad, _portRoad);
            _roadServer.ReceiveBufferSize = BUFFER_SIZE;
            _roadServer.SendBufferSize = BUFFER_SIZE;
            _roadServer.ReceiveTimeout = 30000;
            _roadServer.SendTimeout = 30000;
        }

        /// <summary>
        /// Quando recebe algum pacote do roadServer
        /// o encaminha para o flashClient
        /// </summary>
        /// <param name="asyncResult"></param>
        private void RoadRead(IAsyncResult asyncResult)
        {
            try
            {
                int bRead = _roadServer.GetStream().EndRead(asyncResult);
                if (bRead > 0)
                {
                    _flashClient.GetStream().Write(bufferReadRoad, 0, bRead);
                    BeginRoadReceive();
                }
                else
                    RoadDisconnect();
            }
            catch (Exception ex)
            {
                RoadDisconnect();
                Console.WriteLine(string.Format("Road Read Error:: {0}", ex));
            }
        }

        /// <summary>
        /// Analisa a desconexao.
        /// </summary>
        private void RoadDisconnect()
        {
            if (!_forceDisconnect)
                Console.WriteLine("Road is disconnected");

            Disconnect();
        }

        /// <summary>
        /// Analisa a desconexao.
        /// </summary>
        private void FlashDisconnect()
        {
            if (!_forceDisconnect)
                Console.WriteLine("Flash is disconnected");

            Disconnect();
        }

        /// <summary>
        /// Desconecta do client,
        /// naturalmente desconectando do road server.
        /// </summary>
        public void Disconnect()
        {
            // The flag is set before closing because the pending reads fail once their sockets
            // close and come back here through RoadDisconnect or FlashDisconnect; with the flag
            // already set they log no second message.
            _forceDisconnect = true;

            _flashClient.Close();
            _roadServer?.Close();
        }
    }
}
