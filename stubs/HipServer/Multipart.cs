// Stand-in of the medical aid's backend: reads multipart/form-data bodies (registration fields, document uploads).
using System;
using System.Collections.Generic;
using System.Text;

namespace HipServer
{
    public sealed class Part
    {
        public string Name;
        public string ContentType;
        public byte[] Data;
    }

    public static class Multipart
    {
        public static List<Part> Parse(string contentType, byte[] body)
        {
            var parts = new List<Part>();
            string boundary = null;
            foreach (string piece in (contentType ?? "").Split(';'))
            {
                string t = piece.Trim();
                if (t.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase))
                {
                    boundary = t.Substring(9).Trim('"');
                }
            }
            if (boundary == null)
            {
                return parts;
            }
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            int start = IndexOf(body, delimiter, 0);
            while (start >= 0)
            {
                int headerStart = start + delimiter.Length;
                if (headerStart + 2 <= body.Length && body[headerStart] == '-' && body[headerStart + 1] == '-')
                {
                    break;
                }
                headerStart += 2; // CRLF
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headerStart);
                if (headerEnd < 0)
                {
                    break;
                }
                int next = IndexOf(body, delimiter, headerEnd + 4);
                if (next < 0)
                {
                    break;
                }
                var part = new Part();
                foreach (string line in Encoding.UTF8.GetString(body, headerStart, headerEnd - headerStart).Split(new[] { "\r\n" }, StringSplitOptions.None))
                {
                    int colon = line.IndexOf(':');
                    if (colon < 0)
                    {
                        continue;
                    }
                    string name = line.Substring(0, colon).Trim();
                    string value = line.Substring(colon + 1).Trim();
                    if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        part.ContentType = value;
                    }
                    else if (name.Equals("Content-Disposition", StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (string p in value.Split(';'))
                        {
                            string q = p.Trim();
                            if (q.StartsWith("name=", StringComparison.OrdinalIgnoreCase))
                            {
                                part.Name = q.Substring(5).Trim('"');
                            }
                        }
                    }
                }
                int dataStart = headerEnd + 4;
                int dataEnd = next - 2; // CRLF before the delimiter
                part.Data = new byte[Math.Max(0, dataEnd - dataStart)];
                Array.Copy(body, dataStart, part.Data, 0, part.Data.Length);
                if (part.Name != null)
                {
                    parts.Add(part);
                }
                start = next;
            }
            return parts;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
