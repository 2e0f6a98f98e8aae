/*
 * Opens a TCP connection to the configured broker and sends CONNECT, then checks the CONNACK,
 * publishes the message at QoS 1 and waits for the PUBACK before sending DISCONNECT and logging
 * the command. The helpers handle framing: WriteString puts a two-byte big-endian length before
 * UTF-8 text, WritePacket adds the fixed header byte and the variable-length remaining length, and
 * ReadPacket reads that framing back. Each write is followed by the read of its reply on the same
 * stream, so the steps must stay in this order.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Text;
using log4net;

/// <summary>
/// Publishes a command for a device to the MQTT broker named by the appSettings MQTTBroker and
/// MQTTPort, on the device's topic ("&lt;box id&gt;/FRQ1", "&lt;box id&gt;/STA1", ...). The
/// device's server answers by storing the device's reply, which the page reads afterwards.
/// MQTT 3.1.1: CONNECT, PUBLISH at QoS 1 (acknowledged by PUBACK), DISCONNECT.
/// </summary>
public static class SendCommands
{
    public static void Publish(string message, string topic, string boxId, string command, ILog log)
    {
        string host = ConfigurationManager.AppSettings["MQTTBroker"];
        int port = Convert.ToInt32(ConfigurationManager.AppSettings["MQTTPort"]);
        using (TcpClient client = new TcpClient(host, port))
        using (NetworkStream stream = client.GetStream())
        {
            // If the broker does not answer within ten seconds, ReadPacket throws IOException
            // instead of blocking.
            stream.ReadTimeout = 10000;
            MemoryStream connect = new MemoryStream();
            WriteString(connect, "MQTT");
            connect.WriteByte(4);                // protocol level 3.1.1
            connect.WriteByte(2);                // clean session
            connect.WriteByte(0); connect.WriteByte(60); // keep alive, seconds
            // The GUID fragment gives two publishes for the same box different client ids, for
            // example "fleet-123-1a2b3c4d".
            WriteString(connect, "fleet-" + boxId + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            WritePacket(stream, 0x10, connect.ToArray());
            byte[] connack = ReadPacket(stream);
            // A CONNACK is type 2 with a two-byte body whose last byte is the return code, and 0
            // means accepted.
            if (connack[0] >> 4 != 2 || connack[connack.Length - 1] != 0)
                throw new IOException("The MQTT broker refused the connection.");

            MemoryStream publish = new MemoryStream();
            WriteString(publish, topic);
            publish.WriteByte(0); publish.WriteByte(1); // packet identifier
            byte[] payload = Encoding.UTF8.GetBytes(message ?? "");
            publish.Write(payload, 0, payload.Length);
            // 0x32 is PUBLISH (type 3) with the QoS 1 flag 0x02, which is why the packet
            // identifier is written and a PUBACK is awaited.
            WritePacket(stream, 0x32, publish.ToArray());
            byte[] puback = ReadPacket(stream);
            if (puback[0] >> 4 != 4)
                throw new IOException("The MQTT broker did not acknowledge the command.");
            // 0xE0 is DISCONNECT, which has no body.
            WritePacket(stream, 0xE0, new byte[0]);
        }
        log.InfoFormat("Command {0} for box {1} published on {2}: {3}", command, boxId, topic, message);
    }

    private static void WriteString(Stream stream, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        stream.WriteByte((byte)(bytes.Length >> 8));
        stream.WriteByte((byte)bytes.Length);
        stream.Write(bytes, 0, bytes.Length);
    }

    private static void WritePacket(Stream stream, byte header, byte[] body)
    {
        MemoryStream packet = new MemoryStream();
        packet.WriteByte(header);
        int length = body.Length;
        // Each byte carries seven bits of the length, low digits first, with the high bit set when
        // more bytes follow. For example, 200 becomes 0xC8 (72 | 0x80) and then 0x01.
        do
        {
            byte digit = (byte)(length % 128);
            length /= 128;
            packet.WriteByte(length > 0 ? (byte)(digit | 0x80) : digit);
        } while (length > 0);
        packet.Write(body, 0, body.Length);
        stream.Write(packet.ToArray(), 0, (int)packet.Length);
    }

    /// <summary>One packet: its fixed header byte followed by its body.</summary>
    private static byte[] ReadPacket(Stream stream)
    {
        int header = stream.ReadByte();
        int length = 0, multiplier = 1, digit;
        do
        {
            digit = stream.ReadByte();
            if (header < 0 || digit < 0) throw new IOException("The MQTT broker closed the connection.");
            length += (digit & 0x7F) * multiplier;
            multiplier *= 128;
        } while ((digit & 0x80) != 0);
        // The extra slot holds the header byte at index 0.
        byte[] packet = new byte[length + 1];
        packet[0] = (byte)header;
        for (int read = 0; read < length; )
        {
            int n = stream.Read(packet, 1 + read, length - read);
            if (n <= 0) throw new IOException("The MQTT broker closed the connection.");
            read += n;
        }
        return packet;
    }
}
