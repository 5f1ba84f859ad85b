<?xml version="1.0" encoding="UTF-8"?>
<!--
  site.xsl: stage of the Site pipeline (after Pages). Writes, for the project's groups
  ($GlobalProject wwproject:Groups//wwproject:Group, @Name @GroupID):
   <output>/index.html                  the shell: a table of contents with one entry per group,
                                        inside <div id="toc"><ul role="tree">
   <output>/wwcomposition-shell.xml     the shell descriptor (composition-shell-descriptor)
   <output>/<group>/index.html          the group's entry page, linking the group's pages
                                        ($GlobalInput wwfiles:File entries of type page)
   <output>/<group>/wwcomposition.xml   the group's descriptor (composition-descriptor)
   <output>/<group>/wwcomposition-manifest.html  the group's table of contents entry, which
                                        composition puts into a shell's tree
  and returns them as a wwfiles:Files document, all marked deploy="true".
  Descriptors are in urn:SyveTia-Reverb-Composition-Schema.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:msxsl="urn:schemas-microsoft-com:xslt"
                xmlns:wwfiles="urn:SyveTia-Engine-Files-Schema"
                xmlns:wwproject="urn:SyveTia-Publish-Project"
                xmlns:wwexsldoc="urn:SyveTia-XSLT-Extension-Document"
                xmlns:wwprojext="urn:SyveTia-XSLT-Extension-Project"
                xmlns:wwfilesystem="urn:SyveTia-XSLT-Extension-FileSystem"
                exclude-result-prefixes="msxsl wwproject wwexsldoc wwprojext wwfilesystem">

 <xsl:output method="xml" encoding="UTF-8" indent="yes" />

 <xsl:param name="GlobalInput" />
 <xsl:param name="GlobalPipelineName" />
 <xsl:param name="GlobalProject" />
 <xsl:param name="GlobalFiles" />

 <xsl:variable name="GlobalOutputDirectoryPath" select="wwprojext:GetTargetOutputDirectoryPath()" />
 <!-- The format's name, recorded in the descriptors: composition leaves out groups of another format. -->
 <xsl:variable name="GlobalFormatName" select="$GlobalProject/wwproject:Project/wwproject:Formats/wwproject:Format[@TargetID = wwprojext:GetFormatID()]/@Name" />
 <xsl:variable name="GlobalGroups" select="$GlobalProject/wwproject:Project/wwproject:Groups//wwproject:Group" />

 <!-- Writes a file and lists it. -->
 <xsl:template name="site-file">
  <xsl:param name="ParamPath" />
  <xsl:param name="ParamContent" />
  <xsl:param name="ParamMethod" />
  <xsl:param name="ParamType" />
  <xsl:param name="ParamGroupID" select="''" />
  <xsl:variable name="VarPath" select="wwfilesystem:Combine($GlobalOutputDirectoryPath, $ParamPath)" />
  <xsl:value-of select="wwexsldoc:Document(msxsl:node-set($ParamContent), $VarPath, 'utf-8', $ParamMethod)" />
  <wwfiles:File path="{$VarPath}" displayname="" type="{$ParamType}" checksum="{wwfilesystem:GetChecksum($VarPath)}" projectchecksum="" groupID="{$ParamGroupID}" documentID="" actionchecksum="" category="pages" use="external" deploy="true" />
 </xsl:template>

 <!-- A group's table of contents entry, linking its entry page. -->
 <xsl:template name="site-group-entry">
  <xsl:param name="ParamGroup" />
  <xsl:variable name="VarHref" select="concat(wwfilesystem:MakeValidFileName($ParamGroup/@Name), '/index.html')" />
  <li data-group-title="{$ParamGroup/@Name}">
   <a class="ww_skin_toc_entry_title" href="{$VarHref}" title="{$ParamGroup/@Name}"><xsl:value-of select="$ParamGroup/@Name" /></a>
  </li>
 </xsl:template>

 <xsl:template match="/">
  <wwfiles:Files version="1.0">
   <!-- The shell -->
   <xsl:call-template name="site-file">
    <xsl:with-param name="ParamPath" select="'index.html'" />
    <xsl:with-param name="ParamMethod" select="'html'" />
    <xsl:with-param name="ParamType" select="'page'" />
    <xsl:with-param name="ParamContent">
     <html>
      <head>
       <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
       <title><xsl:value-of select="wwprojext:GetProjectName()" /></title>
      </head>
      <body>
       <div id="toc">
        <ul role="tree">
         <!-- Keeps the list from being empty: the page writer leaves an empty element unclosed,
              and composition needs the end tag. -->
         <xsl:comment> groups </xsl:comment>
         <xsl:for-each select="$GlobalGroups">
          <xsl:call-template name="site-group-entry">
           <xsl:with-param name="ParamGroup" select="." />
          </xsl:call-template>
         </xsl:for-each>
        </ul>
       </div>
      </body>
     </html>
    </xsl:with-param>
   </xsl:call-template>
   <xsl:call-template name="site-file">
    <xsl:with-param name="ParamPath" select="'wwcomposition-shell.xml'" />
    <xsl:with-param name="ParamMethod" select="'xml'" />
    <xsl:with-param name="ParamType" select="'composition'" />
    <xsl:with-param name="ParamContent">
     <ShellDescriptor xmlns="urn:SyveTia-Reverb-Composition-Schema" formatName="{$GlobalFormatName}">
      <EntryFile name="index.html" />
      <SpliceAnchor parcelsContainerID="toc" treeRole="tree" />
      <ComposeOutputs><File path="index.html" /></ComposeOutputs>
      <InvalidationSurface><File path="index.html" /></InvalidationSurface>
     </ShellDescriptor>
    </xsl:with-param>
   </xsl:call-template>

   <!-- The groups -->
   <xsl:for-each select="$GlobalGroups">
    <xsl:variable name="VarGroup" select="." />
    <xsl:variable name="VarDirectory" select="wwfilesystem:MakeValidFileName(@Name)" />
    <xsl:call-template name="site-file">
     <xsl:with-param name="ParamPath" select="concat($VarDirectory, '/index.html')" />
     <xsl:with-param name="ParamMethod" select="'html'" />
     <xsl:with-param name="ParamType" select="'page'" />
     <xsl:with-param name="ParamGroupID" select="@GroupID" />
     <xsl:with-param name="ParamContent">
      <html>
       <head>
        <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
        <title><xsl:value-of select="@Name" /></title>
       </head>
       <body>
        <h1><xsl:value-of select="@Name" /></h1>
        <xsl:for-each select="$GlobalInput/wwfiles:Files/wwfiles:File[@type = 'page'][@groupID = $VarGroup/@GroupID]">
         <p><a href="{wwfilesystem:GetFileName(@path)}"><xsl:value-of select="@displayname" /></a></p>
        </xsl:for-each>
       </body>
      </html>
     </xsl:with-param>
    </xsl:call-template>
    <xsl:call-template name="site-file">
     <xsl:with-param name="ParamPath" select="concat($VarDirectory, '/wwcomposition.xml')" />
     <xsl:with-param name="ParamMethod" select="'xml'" />
     <xsl:with-param name="ParamType" select="'composition'" />
     <xsl:with-param name="ParamGroupID" select="@GroupID" />
     <xsl:with-param name="ParamContent">
      <Descriptor xmlns="urn:SyveTia-Reverb-Composition-Schema" groupName="{@Name}" groupID="{@GroupID}" groupTitle="{@Name}" formatName="{$GlobalFormatName}" entryHref="{$VarDirectory}/index.html" />
     </xsl:with-param>
    </xsl:call-template>
    <xsl:call-template name="site-file">
     <xsl:with-param name="ParamPath" select="concat($VarDirectory, '/wwcomposition-manifest.html')" />
     <xsl:with-param name="ParamMethod" select="'html'" />
     <xsl:with-param name="ParamType" select="'composition'" />
     <xsl:with-param name="ParamGroupID" select="@GroupID" />
     <xsl:with-param name="ParamContent">
      <xsl:call-template name="site-group-entry">
       <xsl:with-param name="ParamGroup" select="." />
      </xsl:call-template>
     </xsl:with-param>
    </xsl:call-template>
   </xsl:for-each>
  </wwfiles:Files>
 </xsl:template>

</xsl:stylesheet>
