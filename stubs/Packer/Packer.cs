// Sample firmware package writer for trying the updater against the stand-in devices; not the
// vendor's packaging tool. It writes a .resources file as the updater reads it: the headset and
// dongle images one byte a line (two hex digits), the CX image in sectors, and the update info
// under UpdateInfo's field names. Each image carries its version as the little-endian 16-bit
// word at offset 8, where the stand-in reads it.
//
//   mono Packer.exe OUT.resources [Field=Value ...]     e.g. ProductName="PS4 Headset" UpdateCX=true
using System;
using System.Resources;

public class Package
{
    public string ProductName = "Wireless Headset";
    public string HeadsetVID = "1532";
    public string HeadsetPID = "0A01";
    public string HeadsetBLVID = "1532";
    public string HeadsetBLPID = "0A02";
    public string DongleVID = "1532";
    public string DonglePID = "0A03";
    public string DongleBLVID = "1532";
    public string DongleBLPID = "0A04";
    public int TargetFWVer = 5;
    public int CXTargetFWVer = 4;
    public bool UpdateCX = false;
    public int ImageSize = 32768;
    public int CXFileSize = 10000;

    static byte[] Image(int size, int version, int seed)
    {
        byte[] image = new byte[size];
        new Random(seed).NextBytes(image);
        image[8] = (byte)version;
        image[9] = (byte)(version >> 8);
        return image;
    }

    public void Write(string path)
    {
        using (ResourceWriter writer = new ResourceWriter(path))
        {
            foreach (var field in typeof(Package).GetFields())
            {
                if (field.Name != "ImageSize")
                    writer.AddResource(field.Name, field.GetValue(this));
            }
            byte[] headset = Image(ImageSize, TargetFWVer, 1);
            byte[] dongle = Image(ImageSize, TargetFWVer, 2);
            writer.AddResource("HeadsetFWLineNum", headset.Length);
            writer.AddResource("DongleFWLineNum", dongle.Length);
            for (int i = 0; i < ImageSize; i++)
            {
                writer.AddResource("HeadsetFWLine" + i, headset[i].ToString("X2"));
                writer.AddResource("DongleFWLine" + i, dongle[i].ToString("X2"));
            }
            if (UpdateCX)
            {
                byte[] cx = Image(CXFileSize, CXTargetFWVer, 3);
                for (int n = 0; n * 4096 < cx.Length; n++)
                {
                    byte[] sector = new byte[Math.Min(4096, cx.Length - n * 4096)];
                    Array.Copy(cx, n * 4096, sector, 0, sector.Length);
                    writer.AddResource("CXFWSector" + n, sector);
                }
            }
        }
    }

    static void Main(string[] args)
    {
        Package package = new Package();
        for (int i = 1; i < args.Length; i++)
        {
            string[] pair = args[i].Split(new[] { '=' }, 2);
            var field = typeof(Package).GetField(pair[0]);
            field.SetValue(package, Convert.ChangeType(pair[1], field.FieldType));
        }
        package.Write(args[0]);
    }
}
