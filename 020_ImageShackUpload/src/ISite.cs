/*
 * Contract for an upload site: UploadImage returns a raw string that ParseResponse turns into
 * links, and the token is the '|'-joined account values in AccountSettings order.
 */
using System.Collections.Generic;
using System.Web;
using System.Drawing;
using ImageShackUpload;

namespace ImageShackUpload
{
    public interface ISite
    {
        string Name();

        bool AllowsGuests();

        string SiteUrl();

        string GetTokenMethod();

        bool Enabled();

        List<AccountSettingObj> AccountSettings();

        string UploadImage(Image image, string token);

        UploadedImage ParseResponse(string response);
    }
}
