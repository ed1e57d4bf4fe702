namespace CA3DCLR
{
    /// <summary>
    /// The engine's item kinds. The numbers are the type codes the editor passes with an item
    /// (its ResourceType and ControlType values): 1xx-2xx project resources, 3xx inputs and 4xx
    /// controls of a screen, 6xx objects of a level.
    /// </summary>
    public enum IDLIST
    {
        I_CAMATERIAL = 109,
        I_CAFONT = 201,
        I_CALANGUAGE = 202,
        I_CAGAMESTRING = 203,
        I_CATEXTURE = 204,
        I_CASOUNDFILE = 205,
        I_CAVARIABLE = 206,
        I_CALIST = 207,
        I_CAFILE = 208,
        I_CAVIDEOFILE = 209,
        I_CAKEYBOARD = 301,
        I_CAMOUSE = 302,
        I_CATEXT = 401,
        I_CAIMAGE = 402,
        I_CABUTTON = 403,
        I_CAPROGRESSBAR = 404,
        I_CAJOYSTICKBUTTON = 405,
        I_CASOUNDCTRL = 406,
        I_CAVIEWBOX = 407,
        I_CATEXTBOX = 408,
        I_CAANIMATE2D = 409,
        I_CATIMER2D = 410,
        I_CASLIDER = 411,
        I_CALISTBOX = 412,
        I_CACOMBOBOX = 413,
        I_CAVIDEOCTRL = 414,
        I_CASCREEN = 500,
        I_CASOUNDBOX = 601,
        I_CAAREA = 602,
        I_CAPARTICLESYSTEM = 603,
        I_CABILLBOARD = 604,
        I_CAELF = 605,
        I_CACAMERA = 606,
        I_CAMESH = 607,
        I_CALIGHT = 608,
        I_CAAURA = 610,
        I_CAGROUP = 612,
        I_CAANIMATEMESH = 614,
        I_CAANIMATE = 615,
        I_CACONTROLLER = 616,
        I_CATIMER = 617,
        I_CAWHEELEDVEHICLE = 618,
        I_CASKYBOX = 619,
        I_CASKYDOME = 620,
        I_CALINE = 621,
        I_CAWATER = 623,
        I_CAHUMAN = 624,
        I_CAPOSTPROCESS = 625,
        I_CASPLINE = 626,
        I_CALEVEL = 700
    }
}
